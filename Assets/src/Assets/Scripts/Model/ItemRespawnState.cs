/*
 * Implements the per-tile states that ItemController runs each frame. A tile falls in from a
 * respawn, rests in the idle state, can be pressed and dragged, swaps with a neighbour and either
 * stays or slides back, falls when the cell below frees up, or is moved away to be pooled or
 * returned to idle. Each state replaces itself through SetState when its motion ends. The moving
 * states disable the collider, and ItemIdleState re-enables it. Two linked swap states ensure that
 * only the second to arrive resolves the move against GridModel.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
	internal class ItemRespawnState: IItemState
	{
		private float respawnDelayTime;

		private bool respawnStarted;

		private readonly Vector2 moveToLocation;
		private readonly Vector2 moveToDirection;

		private readonly Transform cachedTransform;

		public ItemRespawnState(ItemController item)
		{
			cachedTransform = item.transform;
			// Higher rows wait longer: Y = 3 gives (8 - 3) * 0.2 = 1.0 s on top of
			// RespawnGlobalDelay, while Y = 8 adds nothing.
			respawnDelayTime = item.RespawnGlobalDelay + (8 - item.Y) * ItemController.RespawnRowDelay;

			moveToLocation = GridModel.GetPosition(item.X, item.Y);
			// The direction is fixed from the spawn position, so the fall is a straight line to
			// the cell.
			moveToDirection = (moveToLocation - (Vector2)cachedTransform.localPosition).normalized;
			
			// The tile stays hidden and unclickable during the delay. RespawnStartUpdate restores
			// the renderer, and building the idle state restores the collider.
			item.SpriteRenderer.enabled = false;
			item.collider.enabled = false;
		}
		
		/// <summary>
		/// ItemController reads IsRespawn to hold back effect markers during this state.
		/// </summary>
		public bool IsRespawn { get { return true; } }
		public bool IsBusy { get { return true; } }
		
		public void Update(float time, ItemController item)
		{
			if (!respawnStarted)
			{
				RespawnStartUpdate(time, item);
			}
			else
			{
				RespawnFallUpdate(time, item);
			}
		}

		
		public void OnPressed(bool pressed, ItemController item)
		{
			
		}
		
		public void OnDrag(ItemController item)
		{
			
		}

		/// <summary>
		/// Counts the delay down. On the frame it runs out, the sprite is only shown; the fall
		/// starts on the next Update.
		/// </summary>
		private void RespawnStartUpdate(float delta, ItemController item)
		{
			respawnDelayTime -= delta;
			if (respawnDelayTime > 0f)
				return;
			
			item.SpriteRenderer.enabled = true;
			
			respawnStarted = true;
		}

		private void RespawnFallUpdate(float delta, ItemController item)
		{
			float distance = Vector2.Distance(cachedTransform.localPosition, moveToLocation);

			Vector3 move = moveToDirection * delta * ItemController.FallVelocity;
			// Same arrival test as MovementUpdate, but at FallVelocity and with extra work on
			// arrival.
			if (distance < move.magnitude || distance <= ItemController.SnapDistance)
			{
				cachedTransform.localPosition = moveToLocation;

				GridModel gridModel = item.GridModel;
				gridModel.OnGemReady();

				item.SetState(new ItemIdleState(item));

				// The fall sound plays only when GridModel reports this tile's row ready, not on
				// every landing.
				if (gridModel.IsRowReady(item.Y))
				{
					NGUITools.PlaySound(item.Context.GameStyleSpecific.ItemFall);
				}
			}
			else
			{
				cachedTransform.localPosition += move;
			}
		}
		
	}

	internal class ItemIdleState: IItemState
	{
		/// <summary>
		/// GridModel.WorldVersion seen at the last fall check. It starts at 0, so the first Update
		/// checks unless WorldVersion is also 0.
		/// </summary>
		private long worldVersion;

		public ItemIdleState(ItemController item)
		{
			item.collider.enabled = true;
		}

		public bool IsRespawn { get { return false; } }
		public bool IsBusy { get { return false; } }

		public void Update(float time, ItemController item)
		{
			// Falling is skipped while the grid locks falls or this cell is destroyed. The version
			// is not recorded then, so the check still runs once the lock lifts.
			if (item.GridModel.ItemFallLocked ||
				item.GridModel.IsDestroyed(item.X, item.Y))
				return;

			// CanFallDown is asked only once per WorldVersion change rather than every frame.
			if (worldVersion == item.GridModel.WorldVersion)
				return;
			worldVersion = item.GridModel.WorldVersion;

			if (!item.GridModel.CanFallDown(item.X, item.Y))
				return;

			// A tile that starts falling must not stay selected.
			item.GridModel.Unselect(item.X, item.Y);
			item.SetState(new ItemFallState(item));
		}

		public void OnPressed(bool pressed, ItemController item)
		{
			GridModel gridModel = item.GridModel;

			// Only a press, not a release, on a live cell while swaps are allowed does anything.
			if (gridModel == null ||
				!pressed ||
				gridModel.IsDestroyed(item.X, item.Y) ||
				gridModel.ItemSwapLocked)
				return;

			// Click-removal mode takes priority over selection and swapping.
			if (gridModel.ItemRemoveOnClick)
			{
				gridModel.RemoveItemOnClick(item.X, item.Y);
				return;
			}

			// If GetSelectionIfNearby yields a movable cell, the swap starts at once, with this
			// tile as the non-original side. Otherwise a pressed state begins, remembering whether
			// this tile was already selected.
			var cell = gridModel.GetSelectionIfNearby(item.X, item.Y);
			if (cell.CanMove)
			{
				ItemPressedState.BeginSwap(item, cell, false);
			}
			else if (gridModel.SelectedX == item.X && gridModel.SelectedY == item.Y)
			{
				item.SetState(new ItemPressedState(item, true));
			}
			else
			{
				item.SetState(new ItemPressedState(item, false));
			}
		}

		public void OnDrag(ItemController item)
		{
		}
	}

	internal class ItemPressedState: IItemState
	{
		/// <summary>
		/// World position at press time; OnDrag offsets from it.
		/// </summary>
		private readonly Vector2 pressedGlobalPosition;
		/// <summary>
		/// Local position the tile snaps back to and the drag is measured against.
		/// </summary>
		private readonly Vector2 moveFromPosition;
		/// <summary>
		/// Touch point in world space at press time.
		/// </summary>
		private readonly Vector2 savedWorldPosition;
		private readonly bool wasSelected;
		private readonly Transform cachedTransform;

		public ItemPressedState(ItemController item, bool wasSelected)
		{
			this.wasSelected = wasSelected;
			cachedTransform = item.transform;
			pressedGlobalPosition = cachedTransform.position;
			moveFromPosition = cachedTransform.localPosition;
			savedWorldPosition = UICamera.currentCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
			item.GridModel.Select(item.X, item.Y);
		}

		public bool IsRespawn { get { return false; } }
		public bool IsBusy { get { return false; } }

		public void Update(float time, ItemController item)
		{
		}

		/// <summary>
		/// Acts only on release. The drag offset from moveFromPosition goes to GetMoveTarget. With
		/// no movable target, or with swaps locked, the tile snaps back and goes idle. It unselects
		/// only if it was selected before this press and still is, so a first tap leaves it
		/// selected.
		/// </summary>
		public void OnPressed(bool pressed, ItemController item)
		{
			var gridModel = item.GridModel;

			if (pressed ||
				gridModel.IsDestroyed(item.X, item.Y))
				return;

			var target = gridModel.GetMoveTarget(item.X, item.Y, ((Vector2) cachedTransform.localPosition - moveFromPosition));

			if (!target.CanMove ||
				gridModel.ItemSwapLocked)
			{
				if (wasSelected && gridModel.SelectedX == item.X && gridModel.SelectedY == item.Y)
				{
					gridModel.Unselect();
				}
				cachedTransform.localPosition = moveFromPosition;
				item.SetState(new ItemIdleState(item));
			}
			else
			{
				BeginSwap(item, target, true);
			}
		}
		
		/// <summary>
		/// Links two ItemSwapState objects to each other and installs them. originalGem marks which
		/// side counts as the original for the swap result and for the return sound. Both
		/// constructors block their own cells and clear the selection.
		/// </summary>
		public static void BeginSwap(ItemController item, CellDescriptor cell, bool originalGem)
		{
			var pairController = cell.ItemController;
			var itemSwapState = new ItemSwapState(item, pairController, originalGem);
			var pairSwapState = new ItemSwapState(pairController, item, !originalGem);
			
			itemSwapState.PairState = pairSwapState;
			pairSwapState.PairState = itemSwapState;
			
			item.SetState(itemSwapState);
			pairController.SetState(pairSwapState);
			
			NGUITools.PlaySound(item.Context.GameStyleSpecific.MoveForward);
		}

		public void OnDrag(ItemController item)
		{
			// Drag offset since the press, limited to its dominant axis so the tile moves only
			// horizontally or vertically. On a tie, the vertical part is kept.
			var position = (Vector2) UICamera.currentCamera.ScreenToWorldPoint(UICamera.currentTouch.pos) - savedWorldPosition;
			if (Mathf.Abs(position.x) > Mathf.Abs(position.y))
			{
				position.y = 0f;
			}
			else
			{
				position.x = 0f;
			}


			cachedTransform.position = pressedGlobalPosition + position;
			var localPosition = cachedTransform.localPosition;

			// Clamps in local space to 3 units either side of the start and inside ±10.5. For
			// example, a start x of 9 gives a range of 6 to min(12, 10.5) = 10.5.
			localPosition.x = Mathf.Clamp(localPosition.x,
										  Mathf.Max(moveFromPosition.x - 3f, -10.5f),
				                          Mathf.Min(moveFromPosition.x + 3f, 10.5f));
			localPosition.y = Mathf.Clamp(localPosition.y,
										  Mathf.Max(moveFromPosition.y - 3f, -10.5f),
										  Mathf.Min(moveFromPosition.y + 3f, 10.5f));
			cachedTransform.localPosition = localPosition;
		}
	}

	internal class ItemSwapState: IItemState
	{
		/// <summary>
		/// The partner's swap state, set by BeginSwap right after construction. Update reads its
		/// movementComplete, so it must be set before the first Update.
		/// </summary>
		public ItemSwapState PairState;

		private readonly ItemController pair;

		private readonly Vector2 moveToLocation;
		private readonly Vector2 moveToDirection;

		/// <summary>
		/// True for the tile treated as the original of the swap. It decides the roles in the
		/// result and which side plays the return sound.
		/// </summary>
		private readonly bool isOriginal;
		
		private bool movementComplete;
		
		public ItemSwapState(ItemController original, ItemController pair, bool isOriginal)
		{
			this.pair = pair;
			this.isOriginal = isOriginal;
			this.IsBusy = true;

			// Each tile heads for the partner's cell, so the two cross.
			moveToLocation = GridModel.GetPosition(pair.X, pair.Y);
			moveToDirection = (moveToLocation - (Vector2) original.transform.localPosition).normalized;
			
			original.GridModel.BlockGem(original.X, original.Y, true);
			original.GridModel.Unselect();
			
			original.collider.enabled = false;
		}

		public bool IsRespawn { get { return false; } }
		public bool IsBusy { get; private set; }

		public void Update(float time, ItemController item)
		{
			// Nothing more happens after arriving; the partner's Update resolves the swap if it
			// arrives last.
			if (movementComplete)
				return;
			
			if (!item.MovementUpdate(time, moveToLocation, moveToDirection, ItemController.MoveVelocity))
				return;
			
			movementComplete = true;
			// The first tile to arrive waits, and only the later one continues, so the swap is
			// resolved once.
			if (!PairState.movementComplete)
				return;
			
			// both movement have completed

			var original = isOriginal ? item : this.pair;
			var pair = isOriginal ? this.pair : item;

			IsBusy = false;
			PairState.IsBusy = false;

			var gridModel = original.GridModel;

			// If the level sets a swap limit and none is left, or if swaps are locked, both tiles
			// slide back. A LevelSwapLimit of 0 skips the SwapLimit test.
			if ((item.Context.LevelSwapLimit > 0 && item.Context.Player.CurrentGame.SwapLimit <= 0) ||
			    gridModel.ItemSwapLocked)
			{
				original.SetState(new ItemSwapReturnState(original, true));
				pair.SetState(new ItemSwapReturnState(pair, false));
			}
			else
			{
				// If CheckHyperColorEffect returns true, the swap is kept without further tests.
				// Otherwise the grid swap is applied tentatively and undone when CheckNeighbors
				// reports nothing for either tile.
				if (!gridModel.CheckHyperColorEffect(original, pair))
				{
					gridModel.SwapItems(original, pair, true);

					bool originalHasEffect = gridModel.CheckNeighbors(original.X, original.Y, original.CellType, true, false);
					bool pairHasEffect = gridModel.CheckNeighbors(pair.X, pair.Y, pair.CellType, true, false);

					if (!originalHasEffect && !pairHasEffect)
					{
						// The grid swap is undone before the return states are built, because they
						// target each tile's own X, Y.
						gridModel.SwapItems(original, pair, false);
						original.SetState(new ItemSwapReturnState(original, true));
						pair.SetState(new ItemSwapReturnState(pair, false));
						return;
					}
				}

				// A kept swap unblocks both cells and returns both tiles to idle.
				gridModel.BlockGem(original.X, original.Y, false);
				original.SetState(new ItemIdleState(original));

				gridModel.BlockGem(pair.X, pair.Y, false);
				pair.SetState(new ItemIdleState(pair));
			}
		}

		public void OnPressed(bool pressed, ItemController item)
		{
		}

		public void OnDrag(ItemController item)
		{
		}
	}

	internal class ItemSwapReturnState: IItemState
	{
		/// <summary>
		/// Only the original side plays the MoveBack sound, so a failed swap gives one sound.
		/// </summary>
		private bool playSound;

		private readonly Vector2 moveToLocation;
		private readonly Vector2 moveToDirection;

		private float pauseTime;
		
		public ItemSwapReturnState(ItemController original, bool playSound)
		{
			this.playSound = playSound;
			moveToLocation = GridModel.GetPosition(original.X, original.Y);
			moveToDirection = (moveToLocation - (Vector2)original.transform.localPosition).normalized;
			// Holds at the partner's cell for SwapPauseDuration before sliding back. The sound
			// plays on the frame the pause ends.
			pauseTime = ItemController.SwapPauseDuration;
		}

		public bool IsRespawn { get { return false; } }
		public bool IsBusy { get { return true; } }

		public void Update(float time, ItemController item)
		{
			if (pauseTime > 0f)
			{
				pauseTime -= time;
				if (pauseTime <= 0f && playSound)
				{
					NGUITools.PlaySound(item.Context.GameStyleSpecific.MoveBack);
				}
				return;
			}
			
			
			if (!item.MovementUpdate(time, moveToLocation, moveToDirection, ItemController.MoveVelocity))
				return;
			
			// Unblocks the cell that ItemSwapState blocked.
			item.GridModel.BlockGem(item.X, item.Y, false);
			item.SetState(new ItemIdleState(item));
		}

		public void OnPressed(bool pressed, ItemController item)
		{
		}

		public void OnDrag(ItemController item)
		{
		}
	}

	public class ItemMoveAndDestroyState: IItemState
	{
		private readonly Vector2 moveFromPosition;
		private readonly Vector2 moveToLocation;
		private readonly float velocity;

		private readonly Vector2 moveToDirection;
		private readonly Transform cachedTransform;
		
		public ItemMoveAndDestroyState(ItemController item, Vector2 moveToLocation, float velocity)
		{
			cachedTransform = item.transform;
			moveFromPosition = cachedTransform.localPosition;
			this.moveToLocation = moveToLocation;
			this.velocity = velocity;
			
			moveToDirection = (moveToLocation - moveFromPosition).normalized;

			// Paired with OnGemReady when the tile arrives.
			item.GridModel.OnGemBusy();
			
			item.collider.enabled = false;
		}
		
		public bool IsRespawn { get { return false; } }
		public bool IsBusy { get { return true; } }

		public void Update(float time, ItemController item)
		{
			if (!item.MovementUpdate(time, moveToLocation, moveToDirection, velocity))
			{
				float distance = Vector2.Distance(cachedTransform.localPosition, moveToLocation);
				// Fades toward transparent white by the share of the path covered. For example, a
				// path of 4 with 1 remaining gives t = 0.75 and alpha 0.25.
				item.Sprite.color = Color.Lerp(Color.white, 
											   new Color(1f, 1f, 1f, 0f), 
											   1f - distance / Vector2.Distance(moveFromPosition, moveToLocation));
			}
			else
			{
				item.GridModel.OnGemReady();
				// Deactivate clears the state and returns the tile to the pool.
				item.Deactivate();
			}
		}

		public void OnPressed(bool pressed, ItemController item)
		{
		}

		public void OnDrag(ItemController item)
		{
		}
	}

	public class ItemRestorePositionState: IItemState
	{
		private readonly Vector2 moveFromPosition;
		private readonly Vector2 moveToLocation;
		private readonly float velocity;

		private readonly Vector2 moveToDirection;
		private readonly Transform cachedTransform;
		
		public ItemRestorePositionState(ItemController item, Vector2 moveToLocation, float velocity)
		{
			cachedTransform = item.transform;
			moveFromPosition = cachedTransform.localPosition;
			this.moveToLocation = moveToLocation;
			this.velocity = velocity;
			
			moveToDirection = (moveToLocation - moveFromPosition).normalized;

			// Paired with OnGemReady when the tile arrives back.
			item.GridModel.OnGemBusy();
			
			item.collider.enabled = false;
		}
		
		public bool IsRespawn { get { return false; } }
		public bool IsBusy { get { return true; } }

		public void Update(float time, ItemController item)
		{
			if (!item.MovementUpdate(time, moveToLocation, moveToDirection, velocity))
				return;

			item.GridModel.OnGemReady();
			item.SetState(new ItemIdleState(item));
		}

		public void OnPressed(bool pressed, ItemController item)
		{
		}

		public void OnDrag(ItemController item)
		{
		}
	}

	internal class ItemFallState: IItemState
	{
		private Vector2 moveToLocation;

		private Vector2 moveToDirection;
		/// <summary>
		/// Wait before the first move. It is counted down only once per fall.
		/// </summary>
		private float fallDelay;
		/// <summary>
		/// Wait after the last landing before the tile goes idle. It is not reset when the fall
		/// continues, so it runs once per fall.
		/// </summary>
		private float postFallDelay;

		public ItemFallState(ItemController item)
		{
			fallDelay = ItemController.FallPauseDuration;
			postFallDelay = ItemController.PostFallPauseDuration;
			// The grid moves the tile down one row immediately, and the target is read from its
			// coordinates afterwards.
			item.GridModel.MoveItem(item, item.X, item.Y + 1);
			
			moveToLocation = GridModel.GetPosition(item.X, item.Y);
			moveToDirection = (moveToLocation - (Vector2)item.transform.localPosition).normalized;
			
			item.GridModel.OnGemBusy();
			
			item.collider.enabled = false;
		}
		
		public bool IsRespawn { get { return false; } }
		public bool IsBusy { get { return true; } }

		public void Update(float time, ItemController item)
		{
			if (fallDelay > 0f)
			{
				fallDelay -= time;
				return;
			}
			
			if (!item.MovementUpdate(time, moveToLocation, moveToDirection, ItemController.FallVelocity))
				return;
			
			// On landing, if the cell below is still free, the fall continues at once without
			// another FallPauseDuration.
			if (item.GridModel.CanFallDown(item.X, item.Y))
			{
				item.GridModel.MoveItem(item, item.X, item.Y + 1);
				moveToLocation = GridModel.GetPosition(item.X, item.Y);
				moveToDirection = (moveToLocation - (Vector2) item.transform.localPosition).normalized;
			}
			else
			{
				if (postFallDelay > 0f)
				{
					postFallDelay -= time;
					return;
				}
				
				item.GridModel.OnGemReady();
				item.SetState(new ItemIdleState(item));
				
				// The sound plays only when both the row check and the column check pass.
				if (item.GridModel.IsRowFallReady(item.Y) && item.GridModel.IsColReadyBottom(item.X))
				{
					NGUITools.PlaySound(item.Context.GameStyleSpecific.ItemFall);
				}
				
			}
		}

		public void OnPressed(bool pressed, ItemController item)
		{
		}

		public void OnDrag(ItemController item)
		{
		}
	}
	
	
}
