/*
 * Runs the plug-in through the designer's steps in order and prints what each step gives. Start-up
 * registers both assemblies, and the catalog entry and a new control are then resolved from the
 * container by key. The first frame sends Start, the registered skin suite is applied, and the
 * control is serialized to JSON. Every step after creation works on the control that the factory
 * returned.
 */
using System;
using System.Linq;
using System.Reflection;
using Autofac;
using CalendarControl;
using Common._3dpControl;
using Host;
using Newtonsoft.Json;
using UICommon._3dpControl;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The start: does the designer's part on the plug-in and prints what each step gives.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			// Both assemblies are needed because the child control factories are registered from
			// the designer's assembly; without them Create throws, as a test shows.
			Designer.StartUp(typeof(CalendarModule).Assembly, typeof(Designer).Assembly);

			IControlInfo info = DependencyInjection.Container.ResolveKeyed<IControlInfo>("CalendarControl");
			Console.WriteLine($"Catalog: {info.Type} {info.ControlName} ({info.Tooltip}), {info.GetType().GetCustomAttribute<ControlCatalogAttribute>().Type}, thumbnail {info.ThumbnailTexture.name} {info.ThumbnailTexture.width}x{info.ThumbnailTexture.height}");

			CalendarControl.CalendarControl control = (CalendarControl.CalendarControl)DependencyInjection.Container.ResolveKeyed<IControlFactory>("CalendarControl").Create();
			Control[] children = { control.NavigationPanel, control.DateTimePanel, control.YearDropDown, control.MonthDropDown, control.PreMonth, control.NextMonth, control.ReturnToday };
			Console.WriteLine("Created: " + string.Join(", ", children.Select(child => child.GetType().Name + " on " + child.gameObject.name)));

			Designer.FirstFrame(control.gameObject);
			Console.WriteLine($"Started: Today's hidden properties: {string.Join(", ", control.ReturnToday.TextControl.HiddenInspectorProperties)}");

			DependencyInjection.Container.ResolveKeyed<SkinSuiteBase>(typeof(CalendarControl.CalendarControl)).Apply(control.gameObject);
			Console.WriteLine($"Skinned: PreMonth {control.PreMonth.GetComponent<Image>().sprite.name}, Today {control.ReturnToday.GetComponent<Image>().sprite.name}");

			// OnSerialize is called before JsonConvert, in the same order the save test uses.
			control.OnSerialize();
			Console.WriteLine(JsonConvert.SerializeObject(control, Formatting.Indented));
		}
	}
}
