/*
 * System button that flips its minimized state on each click. Setting Minimized swaps the icon
 * between the two assigned sprites to match the new state.
 */
using UnityEngine;


	public class MinimizeButton : SystemButton
	{
		public Sprite minimizedIcon;
		
		public Sprite nonMinimizedIcon;
		
		private bool minimized = false;

		public bool Minimized 
		{
			get { return this.minimized; }
			set
			{ 
				this.minimized = value; 
				
				this.icon.sprite = this.Minimized ? this.minimizedIcon : this.nonMinimizedIcon;
			}
		}

		protected override void Start()
		{
			base.Start();
			
			this.OnClicked = this.ToggleMinimize;
		}
		
		private void ToggleMinimize()
		{
			this.Minimized = !this.Minimized;
		}
	}
