/*
 * Builds the calendar's object tree. It makes a navigation panel with two dropdowns and three
 * buttons, and a date panel of 42 toggle cells, each with Checkmark, Day, Text and Flag children,
 * named as Calendar.Awake and RefreshDateTime look them up by path.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OwnBuilt.UI
{
	/// <summary>
	/// 日历模板
	/// 
	/// Builds the calendar's template with the paths that CalendarFactory and CalendarSkinSuite find.
	/// </summary>
	public class CalendarCreator
	{
		public GameObject Create()
		{
			GameObject calendar = new GameObject("Calendar");
			GameObject navigationPanel = AddChild(calendar, "NavigationPanel");
			navigationPanel.AddComponent<Image>();
			AddDropdown(navigationPanel, "YearDropdown");
			AddDropdown(navigationPanel, "MonthDropdown");
			AddButton(navigationPanel, "PreMonth");
			AddButton(navigationPanel, "NextMonth");
			// Only TodayButton gets a Text child, which holds its label.
			AddChild(AddButton(navigationPanel, "TodayButton"), "Text").AddComponent<Text>().text = "今天";
			GameObject dateTimePanel = AddChild(calendar, "DateTimePanel");
			dateTimePanel.AddComponent<Image>();
			// 6周7天, 周日在前
			for (int i = 0; i < 42; i++)
			{
				GameObject item = AddChild(dateTimePanel, "Date" + i);
				Image background = item.AddComponent<Image>();
				Toggle toggle = item.AddComponent<Toggle>();
				toggle.targetGraphic = background;
				// The Checkmark image is the toggle's on graphic, and the cell's own image is its
				// background.
				toggle.graphic = AddChild(item, "Checkmark").AddComponent<Image>();
				AddChild(item, "Day").AddComponent<Text>();
				AddChild(item, "Text").AddComponent<Text>();
				AddChild(item, "Flag").AddComponent<Image>();
			}
			// Added last, since adding it runs Awake at once and Awake reads the children built
			// above.
			calendar.AddComponent<Calendar.Calendar>();
			return calendar;
		}

		private static GameObject AddChild(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform);
			return child;
		}

		private static GameObject AddButton(GameObject parent, string name)
		{
			GameObject button = AddChild(parent, name);
			button.AddComponent<Button>().targetGraphic = button.AddComponent<Image>();
			return button;
		}

		private static void AddDropdown(GameObject parent, string name)
		{
			GameObject dropdown = AddChild(parent, name);
			dropdown.AddComponent<Dropdown>().targetGraphic = dropdown.AddComponent<Image>();
			AddChild(dropdown, "Arrow").AddComponent<Image>();
		}
	}
}
