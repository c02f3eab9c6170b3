/*
 * Wraps the Calendar component on the same GameObject as a control. It exposes child panels,
 * dropdowns and buttons, which are assigned from outside, and forwards year range, style, display
 * mode, date and marker calls to Calendar. Style and display mode are cached in backing fields and
 * copied back from Calendar on awake and after serialization. Calendar is only set in OnAwake, so
 * every forwarding member needs OnAwake to have run first.
 */
using System.ComponentModel;
using OwnBuilt.UI.Calendar;
using Autofac;
using Common._3dpControl;
using UICommon._3dpControl;
using UICommon.Serialize;
using UnityDropdown;
using UnityEngine;
using UnityImage;
using UnityButton;
using Newtonsoft.Json;
using Calendar = OwnBuilt.UI.Calendar.Calendar;

namespace CalendarControl
{
    [RegisterAttribute(typeof(IControl), "CalendarControl")]
	[DefaultValueClass()]
    public class CalendarControl : Control
    {
        public UnityImage.UnityImage NavigationPanel { get; set; }

        public UnityImage.UnityImage DateTimePanel { get; set; }

        public UnityDropdown.UnityDropdown YearDropDown { get; set; }

        public UnityDropdown.UnityDropdown MonthDropDown { get; set; }
		
		public UnityButton.UnityButton PreMonth { get; set; }
		
		public UnityButton.UnityButton NextMonth { get; set; }
		
		public UnityButton.UnityButton ReturnToday { get; set; }

		[JsonIgnore]
		public Calendar.SelectedDateTimeEvent OnClickDateTime => Calendar.OnSelectedDateTime;

		public int MaxYear
		{
			get => Calendar.MaxYear;
			set => Calendar.MaxYear = value;
		}

		public int MinYear
		{
			get => Calendar.MinYear;
			set => Calendar.MinYear = value;
		}

		/// <summary>
		/// Cached copy of Calendar.CurrentStyle that the getter returns; Init overwrites it from
		/// Calendar.
		/// </summary>
		private Calendar.Style _currentStyle;

		[DefaultValue(Calendar.Style.Style1)]
		public Calendar.Style CurrentStyle
		{
			get => _currentStyle;
			// Writes the cache and Calendar together so the getter and the component agree.
			set
			{
				_currentStyle = value;
				Calendar.CurrentStyle = value;
			}
		}

		private Calendar.DateOfShow _currentDateOfShow;

		[DefaultValue(Calendar.DateOfShow.Landscape)]
		public Calendar.DateOfShow CurrentDateOfShow
		{
			get => _currentDateOfShow;
			set
			{
				// Same pattern as CurrentStyle: cache first, then push to Calendar.
				_currentDateOfShow = value;
				Calendar.CurrentDateOfShow = value;
			}
		}

		[JsonIgnore]
		public Calendar Calendar { get; private set; }

		protected override void OnAwake()
        {
            base.OnAwake();
            // Looks up Calendar on this GameObject before Init, because Init reads from it.
            Calendar = GetComponent<Calendar>();
            Init();
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Hides the "text" property of the today button's text control from the inspector.
            ReturnToday.TextControl.HideInspectorProperty("text");
			new CalendarLocalSkinSuite().ApplyCalendarItem(gameObject);
        }

        public void Refresh()
		{
			Calendar.Refresh();
		}

		public void RefreshDateTime()
		{
			Calendar.RefreshDateTime();
		}

		public void SetDateTime(int year, int month, int day)
		{
			Calendar.SetDateTime(year, month, day);
		}

		public void AddText(DateInfo info)
		{
			Calendar.AddText(info);
		}

		public void RemoveText(DateInfo info)
		{
			Calendar.RemoveText(info);
		}

		public void AddFlag(DateInfo info)
		{
			Calendar.AddFlag(info);
		}

		public void RemoveFlag(DateInfo info)
		{
			Calendar.RemoveFlag(info);
		}

		/// <summary>
		/// 初始化值
		/// </summary>
		private void Init()
		{
			// Pulls the component's current values into the caches, discarding anything set only
			// on the cache.
			_currentStyle = Calendar.CurrentStyle;
			_currentDateOfShow = Calendar.CurrentDateOfShow;
		}

		/// <summary>
		/// 序列化
		/// </summary>
		public override void OnSerialize()
		{
			base.OnSerialize();
			// Runs after the base serialization, so the caches are re-synced from Calendar
			// afterwards.
			Init();
		}
    }
}
