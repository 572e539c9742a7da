/*
 * Drives one pooled tile on the board. Activate resets the tile's look and starts a respawn. Each
 * frame, Update passes the elapsed time to the current IItemState object, which moves the tile and
 * replaces itself through SetState. OnPress and OnDrag forward input to that same state.
 * MoveAndDestroy and RestorePosition install a new state from outside, and both refuse while the
 * current state reports busy. Deactivate hides the tile, drops its state and returns it to Pool,
 * so Activate and Deactivate must alternate or they throw.
 */
using UnityEngine;
using Assets.Scripts.Model;
using Assets.Scripts.Helper;

namespace Assets.Scripts.Model
{
	public class ItemController: MonoBehaviour
	{
		/// <summary>
		/// Bounds in seconds for the random countdown that Activate and UpdateGlitter reroll.
		/// </summary>
		private const float randomBlinkBegin = 5f;
		private const float randomBlinkEnd = 15f;
		
		public const float FallVelocity = 50f;
		public const float MoveVelocity = 20f;
		public const float MergeVelocity = 20f;
		/// <summary>
		/// Distance within which MovementUpdate and the respawn fall jump straight to the target
		/// instead of taking another step.
		/// </summary>
		public const float SnapDistance = 0.1f;
		/// <summary>
		/// Extra respawn wait per row; ItemRespawnState multiplies it by (8 - Y).
		/// </summary>
		public const float RespawnRowDelay = 0.2f;
		
		public const float SwapPauseDuration = 0.2f;

		public const float FallPauseDuration = 0.4f;
		public const float PostFallPauseDuration = 0.05f;

		
		public tk2dSprite Sprite;
		public MeshRenderer SpriteRenderer;

		public tk2dSprite HorizontalEffectHighlight;
		public tk2dSprite VerticalEffectHighlight;
		[HideInInspector]public GameModel.CellType CellType;
		[HideInInspector]public int X;
		[HideInInspector]public int Y;
		
		[HideInInspector]public Color OriginalColor;

		[HideInInspector]public GridModel GridModel;
		[HideInInspector]public PlayGameContext Context;
		/// <summary>
		/// Base delay added to the per-row delay before a respawned tile appears. Activate's
		/// respawn state reads it, so it must be set before Activate.
		/// </summary>
		[HideInInspector]public float RespawnGlobalDelay;

		/// <summary>
		/// Deactivate pushes the tile back here as a GameObject/controller pair.
		/// </summary>
		[HideInInspector]public ArrayStack<ItemPair> Pool;

		[HideInInspector]public GameModel.EffectType Effect;

		private float randomBlinkTime;
		
		/// <summary>
		/// Current behaviour. It is null while the tile is deactivated, and Update then does
		/// nothing.
		/// </summary>
		private IItemState state;
		
		private bool activated;
		
		/// <summary>
		/// Effect value last applied to the markers. Update compares it with Effect so the markers
		/// are redrawn only on a change.
		/// </summary>
		private GameModel.EffectType displayedEffect;

		private Transform cachedTransform;

		void Awake()
		{
			OriginalColor = Sprite.color;
			cachedTransform = transform;
		}
		
		/// <summary>
		/// Precondition: X, Y, GridModel and RespawnGlobalDelay must already be set, because the
		/// respawn state built at the end reads them.
		/// </summary>
		public void Activate(string spriteName)
		{
			if (activated)
				throw new System.Exception("already activated");
			
			randomBlinkTime = Random.Range(randomBlinkBegin, randomBlinkEnd);
			Sprite.color = OriginalColor;
			Sprite.SetSprite(spriteName);

			NGUITools.SetActive(gameObject, true);
			activated = true;

			Effect = displayedEffect = GameModel.EffectType.None;
			VerticalEffectHighlight.gameObject.SetActive(false);
			HorizontalEffectHighlight.gameObject.SetActive(false);
			
			state = new ItemRespawnState(this);
		}

		public void Deactivate()
		{
			if (!activated)
				throw new System.Exception("not activated");
			
			state = null;

			VerticalEffectHighlight.gameObject.SetActive(false);
			HorizontalEffectHighlight.gameObject.SetActive(false);
			
			NGUITools.SetActive(gameObject, false);
			activated = false;
			
			Pool.Push(new ItemPair(gameObject, this));
		}

		void Update()
		{
			if (state == null)
				return;
			
			var delta = Time.deltaTime;
			
			state.Update(delta, this);
			
			UpdateGlitter(delta);

			// After the state step, the line and HyperColor markers are synced with Effect, but
			// only when it differs from what is shown.
			if (displayedEffect == Effect)
				return;
			// Markers wait until the respawn fall ends; displayedEffect is left unchanged so the
			// change is applied on a later frame. A tile that went back to the pool has no state.
			if(state == null || state.IsRespawn)
				return;
			displayedEffect = Effect;
			if (displayedEffect == GameModel.EffectType.None)
			{
				VerticalEffectHighlight.gameObject.SetActive(false);
				HorizontalEffectHighlight.gameObject.SetActive(false);
			}
			else
			{
				if (displayedEffect == GameModel.EffectType.Vertical ||
					displayedEffect == GameModel.EffectType.BothLines)
				{
					VerticalEffectHighlight.SetSprite(Context.VerticalEffectSprite);
					VerticalEffectHighlight.gameObject.SetActive(true);
				}
				else
				{
					VerticalEffectHighlight.gameObject.SetActive(false);
				}

				if (displayedEffect == GameModel.EffectType.Horizontal ||
					displayedEffect == GameModel.EffectType.BothLines)
				{
					HorizontalEffectHighlight.SetSprite(Context.HorizontalEffectSprite);
					HorizontalEffectHighlight.gameObject.SetActive(true);
				}
				else
				{
					HorizontalEffectHighlight.gameObject.SetActive(false);
				}

				// HyperColor replaces the main sprite instead of showing a marker. The branches
				// above have already hidden both line markers for it.
				if (displayedEffect == GameModel.EffectType.HyperColor)
				{
					Sprite.SetSprite(Context.HyperEffectSprite);
				}
			}
		}

		private void UpdateGlitter(float delta)
		{
			randomBlinkTime -= delta;
			if (randomBlinkTime > 0f)
				return;
			randomBlinkTime = Random.Range(randomBlinkBegin, randomBlinkEnd);
		}

		void OnPress(bool pressed)
		{
			state.OnPressed(pressed, this);
		}

		void OnDrag(Vector2 delta)
		{
			state.OnDrag(this);
		}
		
		/// <summary>
		/// Steps toward moveToLocation by direction * velocity * delta and returns true once it
		/// arrives. For example, velocity 20 and delta 0.02 give a 0.4 step, so a remaining
		/// distance of 0.3 snaps to the target. The snap also stops overshoot, because each state
		/// fixes the direction when it is built.
		/// </summary>
		public bool MovementUpdate(float delta, Vector2 moveToLocation, Vector2 moveToDirection, float velocity)
		{
			float distance = Vector2.Distance(cachedTransform.localPosition, moveToLocation);

			Vector2 move = moveToDirection * delta * velocity;
			if (distance < move.magnitude || distance <= SnapDistance)
			{
				cachedTransform.localPosition = moveToLocation;
				return true;
			}
			else
			{
				cachedTransform.localPosition += (Vector3) move;
				return false;
			}
		}

		public void MoveAndDestroy(Vector2 location, float velocity)
		{
			if (IsBusy)
				throw new System.Exception("MergeAndDestroy/IsBusy");
			// Clearing the effect makes Update hide the markers while the tile flies off.
			Effect = GameModel.EffectType.None;
			state = new ItemMoveAndDestroyState(this, location, velocity);
		}

		public void RestorePosition(Vector2 location, float velocity)
		{
			if (IsBusy)
				throw new System.Exception("RestorePosition/IsBusy");
			state = new ItemRestorePositionState(this, location, velocity);
		}

		/// <summary>
		/// Reads the current state, so it requires an activated tile with a non-null state.
		/// </summary>
		public bool IsBusy
		{
			get { return state.IsBusy; }
		}

		public void SetState(IItemState itemState)
		{
			state = itemState;
		}

	}
	
	public struct ItemPair
	{
		public readonly GameObject Object;
		public readonly ItemController Controller;

		public ItemPair(GameObject o, ItemController controller)
		{
			Object = o;
			Controller = controller;
		}
	}
}
