/*
 * Holds the asset names of the calendar's skin, each defaulting to its own field name; the tests
 * expect sprites with these names on the panels, dropdown arrows, month and today buttons and date
 * cells.
 */
namespace CalendarControl
{
	/// <summary>
	/// 日历控件皮肤定义
	/// 
	/// Asset names of the Calendar Control's skin.
	/// </summary>
	public class CalendarSkinDefine
	{
		public string PanelBackground = "PanelBackground";

		public string DropdownArrow = "DropdownArrow";

		public string LeftArrowNormal = "LeftArrowNormal";

		public string LeftArrowHighlighted = "LeftArrowHighlighted";

		public string LeftArrowPressed = "LeftArrowPressed";

		public string LeftArrowDisabled = "LeftArrowDisabled";

		public string RightArrowNormal = "RightArrowNormal";

		public string RightArrowHighlighted = "RightArrowHighlighted";

		public string RightArrowPressed = "RightArrowPressed";

		public string RightArrowDisabled = "RightArrowDisabled";

		public string Today = "Today";

		/// <summary>
		/// Date cells use this name for both the normal and the disabled look.
		/// </summary>
		public string DateTimeNormal = "DateTimeNormal";

		public string DateTimeSelected = "DateTimeSelected";

		public string DateTimeHighlighted = "DateTimeHighlighted";

		public string DateTimePressed = "DateTimePressed";
	}
}
