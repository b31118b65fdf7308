using UnityEngine;

namespace Gui
{
	/// <summary>
	/// Invisible child that calls its handler once, delay seconds after it is added, and then
	/// leaves its parent.
	/// </summary>
	public class TimerSimple : GuiElementBase
	{
		private readonly float delay;
		private readonly AnonymousDelegate handler;
		private float elapsed;
		private bool fired;

		public TimerSimple(float delay, AnonymousDelegate handler)
		{
			this.delay = delay;
			this.handler = handler;
			IsRendered = false;
			IsUpdated = true;
			SaveToLayout = false;
		}

		public override void Update()
		{
			if (fired)
			{
				return;
			}
			elapsed += Time.deltaTime;
			if (elapsed >= delay)
			{
				fired = true;
				handler();
				RemoveThisFromParentLater();
			}
		}
	}
}
