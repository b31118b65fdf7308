using UnityEngine;

namespace Gui
{
	/// <summary>
	/// Invisible child that ticks every interval seconds: it calls the handler, or without one the
	/// parent's PeriodicUpdate. It keeps being updated while hidden.
	/// </summary>
	public class Timer : GuiElementBase
	{
		private readonly float interval;
		private readonly AnonymousDelegate handler;
		private float elapsed;

		public Timer(float interval)
			: this(interval, null)
		{
		}

		public Timer(float interval, AnonymousDelegate handler)
		{
			this.interval = interval;
			this.handler = handler;
			IsRendered = false;
			IsUpdated = true;
			SaveToLayout = false;
		}

		public override void Update()
		{
			elapsed += Time.deltaTime;
			if (elapsed < interval)
			{
				return;
			}
			// Overshoot is dropped, so a long frame gives one tick only.
			elapsed = 0f;
			if (handler != null)
			{
				handler();
			}
			else if (Parent is GuiElementBase)
			{
				(Parent as GuiElementBase).PeriodicUpdate();
			}
		}
	}
}
