using UnityEngine;
using UnityEngine.UI;

namespace CalendarControl
{
	/// <summary>
	/// 日历日期项本地皮肤套件
	/// 
	/// Skins the date cells of the Calendar Control.
	/// </summary>
	public class CalendarLocalSkinSuite : CalendarSkinSuite
	{
		/// <summary>
		/// 为DateTimePanel下的日期Toggle设置皮肤
		/// </summary>
		public void ApplyCalendarItem(GameObject target)
		{
			Toggle[] toggles = target.transform.Find("DateTimePanel").GetComponentsInChildren<Toggle>();
			SetNormalAndDisable(target, toggles);
			SetCheckmark(target, toggles);
			SetHighlighted(target, toggles);
			SetPressed(target, toggles);
		}
	}
}
