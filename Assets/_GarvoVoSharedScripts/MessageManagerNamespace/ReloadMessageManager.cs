/*
 * Base for handlers that apply stream messages to a held game of type T.
 */
using UnityEngine;

namespace Assets._GarvoVoSharedScripts.MessageManagerNamespace
{
	public abstract class ReloadMessageManagerBase<T>
	{
		public T Game { get; set; }

		public abstract void HandleMessage(object concreteStreamMessage);
	}
}
