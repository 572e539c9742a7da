/*
 * Keeps a camera looking at the X/Y plane inside a rectangle given by Left, Right, Bottom and Top.
 * UpdatePlanes turns the rectangle into four edge planes whose layout depends on the camera's Y
 * rotation. TryMoveOrtho moves the camera to a target and then pushes it back so the visible
 * bottom-left and top-right points stay inside those planes. The constructor builds the planes
 * once, and later TryMoveOrtho calls rebuild them only when the camera's yaw has changed.
 */
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public class CameraHelper
    {
        public Camera Camera {get; private set;}
        public float Left {get; private set;}
        public float Top {get; private set;}
        public float Right {get; private set;}
        public float Bottom {get; private set;}
        public bool EdgeScrolling {get; private set;}
        public float MinZoom {get; private set;}
        public float MaxZoom {get; private set;}
        /// <summary>
        /// Rectangle corners at z = 0, rebuilt from the bounds on every plane update.
        /// </summary>
        public Vector3 BottomLeft {get; private set;}
        public Vector3 TopRight {get; private set;}

        /// <summary>
        /// Yaw in degrees at the last rebuild, compared with the camera to skip needless rebuilds.
        /// </summary>
        private float eulerY;

        private Plane basePlane;
        private Plane bottomPlane;
        private Plane leftPlane;
        private Plane topPlane;
        private Plane rightPlane;

        private Vector3 bottomPoint;
        private Vector3 leftPoint;
        private Vector3 topPoint;
        private Vector3 rightPoint;

        public CameraHelper(
            Camera camera,
            float left, 
            float top, 
            float right, 
            float bottom, 
            float basePlaneY, 
            bool edgeScrolling,
            float minZoom,
            float maxZoom)
        {
            Camera = camera;
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
            EdgeScrolling = edgeScrolling;
            MinZoom = minZoom;
            MaxZoom = maxZoom;
            UpdatePlanes(true);
        }

        public void UpdatePlanes(bool forced)
        {
            // Unless forced, a yaw change under 0.1 degrees keeps the current planes.
            if(!forced)
                if(Mathf.Abs(eulerY - Camera.transform.eulerAngles.y) < 0.1f)
                    return;

            eulerY = Camera.transform.eulerAngles.y;

            BottomLeft = new Vector3(Left, Bottom, 0);
            TopRight = new Vector3(Right, Top, 0);

            var max = TopRight;
            var min = BottomLeft;
            var y = Camera.transform.eulerAngles.y;
            
            // The tangent of the yaw sets where the four edge points sit on the rectangle's sides.
            // Yaw 0 gives tan 0, dx = dy = 0 and moveX = sizeX, so the points are the rectangle's
            // own corners. Yaw 45 gives tan 1, dx = sizeX/2 and dy = sizeY/2, so the points are
            // the side midpoints and the allowed area becomes a diamond.
            var tan = Mathf.Tan(y * Mathf.PI / 180);

            var sizeY = max.y - min.y;
            var dy = tan * sizeY / (tan + 1);

            var sizeX = max.x - min.x;
            var dx = tan * sizeX / (tan + 1);

            var moveX = sizeX - dx;

            bottomPoint = new Vector3(min.x + moveX, min.y, min.z);
            leftPoint = new Vector3(min.x, min.y + dy, min.z);
            topPoint = new Vector3(max.x - moveX, max.y, max.z);
            rightPoint = new Vector3(max.x, max.y - dy, max.z);

            // All three points lie at z = 0, so this is the plane the corner rays are cast onto.
            basePlane = new Plane(bottomPoint, leftPoint, topPoint);

            // Each edge plane holds one side of the quadrilateral plus the Z direction, and the
            // point order makes its normal face inward, so GetDistanceToPoint is negative only
            // outside. At yaw 0 the bottom plane is y = Bottom with normal +Y.
            bottomPlane = new Plane(bottomPoint, leftPoint, leftPoint + Vector3.forward);
            leftPlane = new Plane(topPoint, leftPoint, leftPoint + Vector3.back);

            topPlane = new Plane(topPoint, rightPoint, rightPoint + Vector3.forward);
            rightPlane = new Plane(bottomPoint, rightPoint, rightPoint + Vector3.back);
        }

        public void TryMoveOrtho(Vector3 fromPosition, Vector3 offset)
        {
            UpdatePlanes(false);

            // The camera is moved first because the corner rays below are cast from its new
            // position.
            Camera.transform.position = fromPosition + offset;

            float enter;

            // Viewport (0,0) is the screen's bottom-left corner; the ray's distance to the base
            // plane is used as depth, giving the visible bottom-left point on that plane.
            var ray = Camera.ViewportPointToRay(new Vector3(0, 0, 0));
            basePlane.Raycast(ray, out enter);
            var bottomLeftPoint = Camera.ViewportToWorldPoint(new Vector3(0, 0, enter));
            var dstDown = bottomPlane.GetDistanceToPoint(bottomLeftPoint);
            var dstLeft = leftPlane.GetDistanceToPoint(bottomLeftPoint);

            ray = Camera.ViewportPointToRay(new Vector3(1, 1, 0));
            basePlane.Raycast(ray, out enter);
            var topRightPoint = Camera.ViewportToWorldPoint(new Vector3(1, 1, enter));
            var dstUp = topPlane.GetDistanceToPoint(topRightPoint);
            var dstRight = rightPlane.GetDistanceToPoint(topRightPoint);

            // A negative distance means a corner is past an edge, and subtracting normal ×
            // distance moves the camera inward by that much. For example, at yaw 0 a bottom-left
            // point 2 units below Bottom gives dstDown -2 and moves the camera up 2. Top and right
            // corrections apply only when the opposite edge isn't also crossed, so bottom and left
            // win when the view is larger than the bounds.
            Camera.transform.position = fromPosition + offset 
                - bottomPlane.normal * (dstDown < 0 ? dstDown : 0) 
                - leftPlane.normal * (dstLeft < 0 ? dstLeft : 0) 
                - topPlane.normal * (dstUp < 0 && dstDown >= 0 ? dstUp : 0) 
                - rightPlane.normal * (dstRight < 0 && dstLeft >= 0 ? dstRight : 0);
        }

        #region debug

        /// <summary>
        /// Read-only access to the four edge points, grouped under the debug region.
        /// </summary>
        public Vector3 BottomPoint
        {
            get { return bottomPoint; }
        }

        public Vector3 LeftPoint
        {
            get { return leftPoint; }
        }

        public Vector3 TopPoint
        {
            get { return topPoint; }
        }

        public Vector3 RightPoint
        {
            get { return rightPoint; }
        }

        #endregion
    }
}
