/*
 * Shows one month as a grid of date toggles and moves between months through the year and month
 * dropdowns and the navigation buttons. Awake finds the children by fixed paths, wires their
 * events and shows the selected date's month. After that, every change goes through ShowMonth to
 * RefreshDateTime, which rewrites each cell from _shownMonth, _selectedDate, _texts and _flags.
 * The dropdowns are set without notification there, so a refresh never re-enters ShowMonth.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace OwnBuilt.UI.Calendar
{
	/// <summary>
	/// 日历
	/// 
	/// Shows one month on the date cells under DateTimePanel (6 weeks of 7 days, Sunday first), with
	/// the year and month dropdowns, PreMonth, NextMonth and TodayButton under NavigationPanel.
	/// </summary>
	public class Calendar : MonoBehaviour
	{
		/// <summary>
		/// 样式
		/// </summary>
		public enum Style
		{
			Style1
		}

		/// <summary>
		/// 日期显示方式
		/// </summary>
		public enum DateOfShow
		{
			Landscape
		}

		/// <summary>
		/// 选中日期事件
		/// </summary>
		[Serializable]
		public class SelectedDateTimeEvent : UnityEvent<DateTime>
		{
		}

		/// <summary>
		/// 点击当前月的日期时触发
		/// 
		/// Raised with the date when a day of the shown month is clicked.
		/// </summary>
		public SelectedDateTimeEvent OnSelectedDateTime = new SelectedDateTimeEvent();

		public int MaxYear = 2100;

		public int MinYear = 1900;

		public Style CurrentStyle;

		public DateOfShow CurrentDateOfShow;

		private Dropdown _yearDropdown;

		private Dropdown _monthDropdown;

		private Toggle[] _dateItems;

		private DateTime[] _dates;

		private DateTime _selectedDate = DateTime.Today;

		/// <summary>
		/// 当前显示月的第一天
		/// </summary>
		private DateTime _shownMonth;

		private readonly Dictionary<DateTime, string> _texts = new Dictionary<DateTime, string>();

		private readonly HashSet<DateTime> _flags = new HashSet<DateTime>();

		private void Awake()
		{
			_yearDropdown = transform.Find("NavigationPanel/YearDropdown").GetComponent<Dropdown>();
			// Dropdown index i stands for year MinYear + i: with MinYear 1900, index 124 shows
			// 2024, and the shown month is kept.
			_yearDropdown.onValueChanged.AddListener(index => ShowMonth(MinYear + index, _shownMonth.Month));
			_monthDropdown = transform.Find("NavigationPanel/MonthDropdown").GetComponent<Dropdown>();
			_monthDropdown.onValueChanged.AddListener(index => ShowMonth(_shownMonth.Year, index + 1));
			transform.Find("NavigationPanel/PreMonth").GetComponent<Button>().onClick.AddListener(() => StepMonth(-1));
			transform.Find("NavigationPanel/NextMonth").GetComponent<Button>().onClick.AddListener(() => StepMonth(1));
			transform.Find("NavigationPanel/TodayButton").GetComponent<Button>().onClick.AddListener(() => SetDateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day));
			// Cells follow the child order under DateTimePanel, and cell i shows the grid's first
			// Sunday plus i days.
			_dateItems = transform.Find("DateTimePanel").GetComponentsInChildren<Toggle>();
			_dates = new DateTime[_dateItems.Length];
			for (int i = 0; i < _dateItems.Length; i++)
			{
				// A copy per iteration, so each listener keeps its own cell index instead of the
				// shared loop variable.
				int index = i;
				_dateItems[i].onValueChanged.AddListener(isOn => OnClickDate(index, isOn));
			}
			_shownMonth = new DateTime(_selectedDate.Year, _selectedDate.Month, 1);
			Refresh();
		}

		/// <summary>
		/// 刷新年份(MinYear..MaxYear)和月份列表, 再刷新日期
		/// </summary>
		public void Refresh()
		{
			SetOptions(_yearDropdown, MinYear, MaxYear);
			SetOptions(_monthDropdown, 1, 12);
			// The shown year is clamped into the range so the year dropdown index stays valid:
			// after MaxYear drops to 2020, a shown March 2024 becomes March 2020.
			ShowMonth(Math.Min(Math.Max(_shownMonth.Year, MinYear), MaxYear), _shownMonth.Month);
		}

		/// <summary>
		/// 刷新日期: 上月和下月的日期显示但不可点击, 选中日期打开, 显示各日期的文字和标志
		/// </summary>
		public void RefreshDateTime()
		{
			// Without notify, so syncing the dropdowns does not call ShowMonth again.
			_yearDropdown.SetValueWithoutNotify(_shownMonth.Year - MinYear);
			_monthDropdown.SetValueWithoutNotify(_shownMonth.Month - 1);
			// DayOfWeek counts Sunday as 0, so this backs up to the Sunday on or before the 1st: 1
			// March 2024 is a Friday (5), giving 25 February.
			DateTime firstDate = _shownMonth.AddDays(-(int)_shownMonth.DayOfWeek);
			for (int i = 0; i < _dateItems.Length; i++)
			{
				DateTime date = firstDate.AddDays(i);
				Toggle item = _dateItems[i];
				_dates[i] = date;
				item.interactable = date.Month == _shownMonth.Month;
				// Set without notify so a refresh never raises OnClickDate; the selected date is
				// lit only when it lies in the shown cells.
				item.SetIsOnWithoutNotify(date == _selectedDate);
				item.transform.Find("Day").GetComponent<Text>().text = date.Day.ToString();
				item.transform.Find("Text").GetComponent<Text>().text = _texts.TryGetValue(date, out string text) ? text : string.Empty;
				item.transform.Find("Flag").gameObject.SetActive(_flags.Contains(date));
			}
		}

		/// <summary>
		/// 显示该月并选中该日
		/// </summary>
		public void SetDateTime(int year, int month, int day)
		{
			_selectedDate = new DateTime(year, month, day);
			ShowMonth(year, month);
		}

		public void AddText(DateInfo info)
		{
			// A second text for the same day replaces the first; the time of day is dropped so the
			// key matches a cell's date.
			_texts[info.Date.Date] = info.Text;
			RefreshDateTime();
		}

		public void RemoveText(DateInfo info)
		{
			_texts.Remove(info.Date.Date);
			RefreshDateTime();
		}

		public void AddFlag(DateInfo info)
		{
			_flags.Add(info.Date.Date);
			RefreshDateTime();
		}

		public void RemoveFlag(DateInfo info)
		{
			_flags.Remove(info.Date.Date);
			RefreshDateTime();
		}

		private void ShowMonth(int year, int month)
		{
			_shownMonth = new DateTime(year, month, 1);
			RefreshDateTime();
		}

		/// <summary>
		/// 上一月/下一月, 不超出MinYear..MaxYear
		/// </summary>
		private void StepMonth(int months)
		{
			// AddMonths crosses years, so December 2024 plus one gives January 2025; a month
			// outside MinYear..MaxYear is ignored and the view stays.
			DateTime month = _shownMonth.AddMonths(months);
			if (month.Year >= MinYear && month.Year <= MaxYear)
			{
				ShowMonth(month.Year, month.Month);
			}
		}

		private void OnClickDate(int index, bool isOn)
		{
			// Turning a cell off is ignored, so the selection stays where it was.
			if (isOn)
			{
				_selectedDate = _dates[index];
				// Refreshed before the event so listeners see only the new date lit.
				RefreshDateTime();
				OnSelectedDateTime.Invoke(_selectedDate);
			}
		}

		private static void SetOptions(Dropdown dropdown, int first, int last)
		{
			List<string> options = new List<string>();
			for (int option = first; option <= last; option++)
			{
				options.Add(option.ToString());
			}
			// Cleared first so a repeated Refresh replaces the options instead of adding to them.
			dropdown.ClearOptions();
			dropdown.AddOptions(options);
		}
	}

	/// <summary>
	/// 日期及其文字
	/// </summary>
	public class DateInfo
	{
		public DateTime Date;

		public string Text;
	}
}
