/*
 * Unity component exposing InitialSprite, X1, X2, Y1, Y2 and Split to the inspector.
 */
namespace Assets.Scripts.Model
{
	using UnityEngine;

	public class Ground : MonoBehaviour
	{
		public GameObject InitialSprite;
		public int X1;
		public int X2;
		public int Y1;
		public int Y2;
		public int Split;
	}
}
