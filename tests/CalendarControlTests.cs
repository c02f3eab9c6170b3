/*
 * Checks the calendar through the designer's own steps. Each test starts the designer and creates
 * a control through the keyed factory. It then drives the control by setting toggle and dropdown
 * values or invoking button clicks, and reads back cell texts, interactable flags, dropdown
 * indices, sprite names and JSON. Dates are checked by cell index, where cell i is the grid's
 * first Sunday plus i days.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autofac;
using Autofac.Core.Registration;
using CalendarControl;
using Common._3dpControl;
using Host;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OwnBuilt.UI.Calendar;
using UICommon._3dpControl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The designer's container is one static: tests that start the designer run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalendarControl.Tests
{
	public class CalendarControlTests
	{
		private static CalendarControl Create()
		{
			// StartUp runs for each creation and replaces the static container, so each test
			// starts from fresh registrations.
			Designer.StartUp(typeof(CalendarModule).Assembly, typeof(Designer).Assembly);
			return (CalendarControl)DependencyInjection.Container.ResolveKeyed<IControlFactory>("CalendarControl").Create();
		}

		private static Toggle[] Dates(CalendarControl control)
		{
			return control.DateTimePanel.GetComponentsInChildren<Toggle>();
		}

		private static string Text(Component item, string path)
		{
			return item.transform.Find(path).GetComponent<Text>().text;
		}

		[Fact]
		public void StartUpInitializesTheModule()
		{
			TextWriter output = Console.Out;
			StringWriter log = new StringWriter();
			// Console output is captured because the module's start-up message is checked below;
			// the finally restores it even if StartUp throws.
			Console.SetOut(log);
			try
			{
				Designer.StartUp(typeof(CalendarModule).Assembly, typeof(Designer).Assembly);
			}
			finally
			{
				Console.SetOut(output);
			}
			Assert.Contains("Module <Calendar> Initialize", log.ToString());
		}

		[Fact]
		public void CatalogListsTheCalendar()
		{
			Designer.StartUp(typeof(CalendarModule).Assembly, typeof(Designer).Assembly);
			IControlInfo info = DependencyInjection.Container.ResolveKeyed<IControlInfo>("CalendarControl");
			Assert.Equal(("CalendarControl", "日历", "日历"), (info.Type, info.ControlName, info.Tooltip));
			Assert.Equal(ControlCatalogAttribute.CatalogType.Desktop, info.GetType().GetCustomAttribute<ControlCatalogAttribute>().Type);
			Assert.True(info.ThumbnailTexture.width > 0);
		}

		[Fact]
		public void FactoryMountsTheControlAndItsChildren()
		{
			CalendarControl control = Create();
			Control[] children = { control.NavigationPanel, control.DateTimePanel, control.YearDropDown, control.MonthDropDown, control.PreMonth, control.NextMonth, control.ReturnToday };
			Assert.Equal(new[] { "NavigationPanel", "DateTimePanel", "YearDropdown", "MonthDropdown", "PreMonth", "NextMonth", "TodayButton" }, children.Select(child => child.gameObject.name));
			Assert.Equal((Calendar.Style.Style1, Calendar.DateOfShow.Landscape), (control.Calendar.CurrentStyle, control.Calendar.CurrentDateOfShow));
		}

		[Fact]
		public void MissingChildFactoryMakesCreateThrow()
		{
			// Only the plug-in's assembly is passed, so the child factories registered from the
			// designer's assembly are missing and Create fails to resolve them.
			Designer.StartUp(typeof(CalendarModule).Assembly);
			Assert.Throws<ComponentNotRegisteredException>(() => DependencyInjection.Container.ResolveKeyed<IControlFactory>("CalendarControl").Create());
		}

		[Fact]
		public void StartHidesTodayTextAndSkinsTheDates()
		{
			CalendarControl control = Create();
			Designer.FirstFrame(control.gameObject);
			Assert.Contains("text", control.ReturnToday.TextControl.HiddenInspectorProperties);
			foreach (Toggle date in Dates(control))
			{
				// Per cell: background, disabled, checkmark, highlighted, pressed; the normal name
				// serves for disabled too.
				Assert.Equal(new[] { "DateTimeNormal", "DateTimeNormal", "DateTimeSelected", "DateTimeHighlighted", "DateTimePressed" },
					new[] { ((Image)date.targetGraphic).sprite, date.spriteState.disabledSprite, ((Image)date.graphic).sprite, date.spriteState.highlightedSprite, date.spriteState.pressedSprite }.Select(sprite => sprite.name));
			}
		}

		[Fact]
		public void SetDateTimeShowsTheMonthAndAClickRaisesTheDate()
		{
			CalendarControl control = Create();
			DateTime clicked = default;
			control.OnClickDateTime.AddListener(date => clicked = date);
			control.SetDateTime(2024, 3, 15);
			Toggle[] dates = Dates(control);
			// 1 March 2024 is a Friday: the first row begins with Sunday 25 February.
			Assert.Equal(new[] { "25", "1", "15", "6" }, new[] { 0, 5, 19, 41 }.Select(i => Text(dates[i], "Day")));
			// March runs 31 cells from cell 5, so cell 35 is 31 March and 36 is 1 April; cells 4
			// (29 February) and 36 lie outside the month.
			Assert.Equal(new[] { false, true, true, false }, new[] { 4, 5, 35, 36 }.Select(i => dates[i].interactable));
			// Cell 19 is 15 March, which is cell 5 plus 14 days.
			Assert.True(dates[19].isOn);
			// Setting isOn raises the event, and the refresh then turns cell 19 off without
			// notice.
			dates[20].isOn = true;
			Assert.Equal(new DateTime(2024, 3, 16), clicked);
			Assert.False(dates[19].isOn);
			// September 2024 begins on a Sunday.
			control.SetDateTime(2024, 9, 1);
			Assert.Equal("1", Text(dates[0], "Day"));
			control.ReturnToday.GetComponent<Button>().onClick.Invoke();
			// Today's year and month appear as indices counted from MinYear and from January.
			Assert.Equal((DateTime.Today.Year - control.MinYear, DateTime.Today.Month - 1), (control.YearDropDown.GetComponent<Dropdown>().value, control.MonthDropDown.GetComponent<Dropdown>().value));
		}

		[Fact]
		public void MonthsStepAcrossYearsWithinMinAndMaxYear()
		{
			CalendarControl control = Create();
			Dropdown year = control.YearDropDown.GetComponent<Dropdown>();
			Dropdown month = control.MonthDropDown.GetComponent<Dropdown>();
			control.MinYear = 2024;
			control.MaxYear = 2025;
			control.Refresh();
			Assert.Equal(new[] { "2024", "2025" }, year.options.Select(option => option.text));
			control.SetDateTime(2024, 12, 31);
			control.NextMonth.GetComponent<Button>().onClick.Invoke();
			// December 2024 plus one month is January 2025: year index 1, month index 0.
			Assert.Equal((1, 0), (year.value, month.value));
			// This raises ShowMonth for December 2025; the next step would reach 2026, past
			// MaxYear, so nothing moves.
			month.value = 11;
			control.NextMonth.GetComponent<Button>().onClick.Invoke();
			Assert.Equal((1, 11), (year.value, month.value));
			year.value = 0;
			month.value = 0;
			// December 2023 is before MinYear, so the step is ignored.
			control.PreMonth.GetComponent<Button>().onClick.Invoke();
			// January 2024 is still shown; its first row begins with 31 December.
			Assert.Equal("31", Text(Dates(control)[0], "Day"));
		}

		[Fact]
		public void TextsAndFlagsShowInTheirDateAndClear()
		{
			CalendarControl control = Create();
			control.SetDateTime(2024, 3, 15);
			Toggle date = Dates(control)[19];
			DateInfo info = new DateInfo { Date = new DateTime(2024, 3, 15), Text = "生日" };
			DateInfo other = new DateInfo { Date = new DateTime(2024, 3, 16) };
			control.AddText(info);
			control.AddFlag(info);
			// Removing dates that were never added leaves the 15th untouched.
			control.RemoveText(other);
			control.RemoveFlag(other);
			Assert.Equal("生日", Text(date, "Text"));
			Assert.True(date.transform.Find("Flag").gameObject.activeSelf);
			control.RemoveText(info);
			control.RemoveFlag(info);
			Assert.Equal(string.Empty, Text(date, "Text"));
			Assert.False(date.transform.Find("Flag").gameObject.activeSelf);
		}

		[Fact]
		public void SavedJsonLoadsIntoANewControl()
		{
			CalendarControl control = Create();
			control.MinYear = 2000;
			control.MaxYear = 2030;
			control.OnSerialize();
			JObject json = JObject.Parse(JsonConvert.SerializeObject(control));
			// Top-level properties appear in this order; name, gameObject, transform and
			// HiddenInspectorProperties are left out because their declarations carry JsonIgnore.
			Assert.Equal(new[] { "NavigationPanel", "DateTimePanel", "YearDropDown", "MonthDropDown", "PreMonth", "NextMonth", "ReturnToday", "MaxYear", "MinYear", "CurrentStyle", "CurrentDateOfShow" }, json.Properties().Select(property => property.Name));
			CalendarControl loaded = Create();
			// The values are read back from the loaded control's Calendar component.
			JsonConvert.PopulateObject(json.ToString(), loaded);
			Assert.Equal((2000, 2030), (loaded.Calendar.MinYear, loaded.Calendar.MaxYear));
		}

		[Fact]
		public void RegisteredSkinSkinsPanelsDropdownsAndButtons()
		{
			CalendarControl control = Create();
			DependencyInjection.Container.ResolveKeyed<SkinSuiteBase>(typeof(CalendarControl)).Apply(control.gameObject);
			// Images come in tree order, and those without a sprite are skipped; the date cells,
			// checkmarks and flags carry none after this Apply alone.
			Assert.Equal(new[] { "NavigationPanel PanelBackground", "YearDropdown PanelBackground", "Arrow DropdownArrow", "MonthDropdown PanelBackground", "Arrow DropdownArrow", "PreMonth LeftArrowNormal", "NextMonth RightArrowNormal", "TodayButton Today", "DateTimePanel PanelBackground" },
				control.GetComponentsInChildren<Image>().Where(image => image.sprite != null).Select(image => image.gameObject.name + " " + image.sprite.name));
			Assert.Equal(new[] { "LeftArrowHighlighted", "LeftArrowPressed", "LeftArrowDisabled", "RightArrowHighlighted", "RightArrowPressed", "RightArrowDisabled" },
				new[] { control.PreMonth, control.NextMonth }.Select(button => button.GetComponent<Button>().spriteState).SelectMany(state => new[] { state.highlightedSprite.name, state.pressedSprite.name, state.disabledSprite.name }));
		}
	}
}
