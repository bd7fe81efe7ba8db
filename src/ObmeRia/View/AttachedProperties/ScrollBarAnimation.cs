/*
 * Fades one ScrollBar's opacity in and out, each over half a second. ScrollBarHelper creates one
 * of these per animated bar and calls EnterAnimation and ExitAnimation from the mouse events of
 * the bar's Grid. Each call rebuilds both storyboards before starting one. A fade-out only plays
 * after a fade-in has been started.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows;

namespace ObmeRia.View.AttachedProperties
{
	class ScrollBarAnimation
	{
		/// <summary>
		/// Set by EnterAnimation and cleared by ExitAnimation, so an exit with no earlier enter
		/// does not play the fade-out.
		/// </summary>
		private bool animationRunning;

		public Storyboard sbFadeIn { get; private set; }
		public Storyboard sbFadeOut { get; private set; }
		public ScrollBar scrollBarToAnimate { get; private set; }

		/// <summary>
		/// Für dieses Attached Propertie --> Globale Überschreibung des ScrollBarAnimationsAllowed Propertie
		/// </summary>
		private bool isAnimationAllowdByParent = true;
		
		public ScrollBarAnimation(ScrollBar scrollBarToAnimate)
		{
			this.scrollBarToAnimate = scrollBarToAnimate;
			CreatAnimation();
			this.isAnimationAllowdByParent = IsAnimationAllowedByParent();
		}

		private void CreatAnimation()
		{
			sbFadeIn = new Storyboard();
			// The fade-in's From is fixed to the opacity read at build time, which is one reason
			// both calls rebuild the storyboards each time.
			var actualOpacity = this.scrollBarToAnimate.Opacity;

			DoubleAnimation da = new DoubleAnimation()
			{
				From = actualOpacity,
				To = 1,
				Duration = new Duration(TimeSpan.FromSeconds(0.5))
			};

			Storyboard.SetTarget(da, this.scrollBarToAnimate);
			Storyboard.SetTargetProperty(da, new PropertyPath(UIElement.OpacityProperty));

			sbFadeIn.Children.Add(da);

			this.sbFadeOut = new Storyboard();

			// Unlike the fade-in, the fade-out always starts at full opacity.
			DoubleAnimation db = new DoubleAnimation()
			{
				From = 1,
				To = 0,
				Duration = new Duration(TimeSpan.FromSeconds(0.5))
			};

			Storyboard.SetTarget(db, this.scrollBarToAnimate);
			Storyboard.SetTargetProperty(db, new PropertyPath(UIElement.OpacityProperty));

			sbFadeOut.Children.Add(db);
		}

		public void EnterAnimation()
		{
			if (IsAnimationAllowedByParent())
			{
				animationRunning = true;
				this.sbFadeOut.Stop();
				CreatAnimation();
				this.sbFadeIn.Begin();
			}
		}

		public void ExitAnimation()
		{
			if (this.animationRunning)
			{
				animationRunning = false;
				this.sbFadeIn.Stop();
				CreatAnimation();
				this.sbFadeOut.Begin();
			}
		}

		/// <summary>
		/// This Metode checks if a global overwrite of Animations is allowed. 
		/// </summary>
		public bool IsAnimationAllowedByParent()
		{
			// A bar that comes from a control template has a TemplatedParent, and that parent's
			// ScrollBarAnimatonAllowed value decides. A bar outside any template is always
			// allowed.
			var aParent = this.scrollBarToAnimate.TemplatedParent;
			bool aIsAnimationAllowed = true;
			if (aParent != null)
			{
				aIsAnimationAllowed = (bool)aParent.GetValue(ScrollBarHelper.ScrollBarAnimatonAllowed);
			}
			return aIsAnimationAllowed;
		}
	}
}
