/*
 * Sets Time.timeScale from the sibling UISlider's value on each change, through
 * com.talvedex.Math.AbsoluteFromRelative01 with minTimeScale and maxTimeScale; without a slider it
 * disables itself.
 */
namespace com.SollaTo.TPS.NGUI
{
	using UnityEngine;

	[RequireComponent(typeof(UISlider))]
	public class UISliderControlTimeSpeed : MonoBehaviour
	{
		private UISlider uiSlider;
		public float minTimeScale;
		public float maxTimeScale = 10f;

		protected virtual void Awake()
		{
			uiSlider = GetComponent<UISlider>();
			if (uiSlider == null)
			{
				enabled = false;
				return;
			}

			uiSlider.onChange.Add(new EventDelegate(
				delegate ()
				{
					Time.timeScale = com.talvedex.Math.AbsoluteFromRelative01(uiSlider.value, minTimeScale, maxTimeScale);
				}
			));
		}
	}
}
