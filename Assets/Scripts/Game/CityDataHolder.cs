/*
 * Drives one city entry in the UI: it shows an owner faction image per slot, sends clicks either
 * to a callback or to the city description, and plays a pulse animation. Init must run before
 * OnClick, because it stores both the id and the callback that OnClick reads. Highlight returns a
 * promise that resolves when the scale animation chain completes.
 */
using System;
using System.Collections.Generic;
using garvoVo.Logic.RENRATRO.Model;
using Promises;
using UnityEngine;
using UnityEngine.UI;


	/// <summary>
	/// City data holder.
	/// </summary>
	public class CityDataHolder : MonoBehaviour
	{
		#region Properties
		[SerializeField]
		private Button actionButton;
		[SerializeField]
		private List<Image> OwnerImages;
		#endregion
		
		#region Members
		
		/// <summary>
		/// Set by Init and cleared when every owner slot is filled. A null value makes OnClick show
		/// the description instead.
		/// </summary>
		private System.Action<int> onClickAction;
		private int id;
		#endregion

		#region Methods
		public void Init(int id,List<Guid> owners, System.Action<int> action)
		{
			onClickAction = action;
			this.id = id;
			Game game = zfMonoBehaviourSingleton<GameHolderBase<Game, Player, Statistics>>._.GetCurrentGameData().Data;
			// Slots are filled in order. With 3 images and 2 owners, slots 0 and 1 show the
			// owners' factions and slot 2 shows the FactionType.None image.
			for (int i = 0; i < OwnerImages.Count; i++ )
			{
				if (owners.Count > i)
				{
					OwnerImages[i].sprite = zfMonoBehaviourSingleton<PrefabHolder>._.GetFactionImage(game.Players[owners[i]].Faction);
				}else{
					OwnerImages[i].sprite = zfMonoBehaviourSingleton<PrefabHolder>._.GetFactionImage(FactionType.None);
				}
			}
			// The callback is cleared only when the owner count exactly equals the slot count.
			// With 3 slots and 3 owners, clicks then open the description, while 2 owners keep the
			// callback active.
			if (OwnerImages.Count == owners.Count)
			{
				onClickAction = null;
			}
		}

		public void OnClick()
		{
			// The city id passed to either path is the one stored by Init.
			if (onClickAction == null)
			{
				zfMonoBehaviourSingleton<CitiesManager>._.SetDescription(id);
			}
			else{
				onClickAction(id);
			}

		}

		public Promise Highlight()
		{
			Deferred def = new Deferred();
			// Each step takes half the GUI movement duration, and the chain plays up, down, up,
			// down. With a duration of 0.4 s, the city grows to 1.5 scale and back twice over 0.8
			// s in total.
			GoTween up =  new GoTween(this.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration/2, new GoTweenConfig().scale(new Vector3(1.5f,1.5f,1.5f)));
			GoTween down = new GoTween(this.transform, zfMonoBehaviourSingleton<ParameterHolder>._.GUIMovementDuration/2, new GoTweenConfig().scale(new Vector3(1f,1f,1f)));
			GoTweenChain tween = new GoTweenChain();
			tween.autoRemoveOnComplete = true;
			// The deferred resolves from the chain's completion handler, so callers wait for the
			// whole pulse. The chain removes itself when it completes.
			tween.append(up).append(down).append(up).append(down).setOnCompleteHandler((t => { def.Resolve();}));
			tween.play();
			return def.Promise();
		}

		#endregion
	}
