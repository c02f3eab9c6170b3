/*
 * Describes the calendar control for the desktop control catalog: its type key, display name,
 * tooltip and a thumbnail loaded by that type key.
 */
using Autofac;
using Common;
using Common._3dpControl;
using UnityEngine;

namespace CalendarControl
{
    [RegisterAttribute(typeof(IControlInfo), CalendarInfo.ControlType)]
	[ControlCatalog(Type = ControlCatalogAttribute.CatalogType.Desktop)]
	public class CalendarInfo : IControlInfo
    {
		/// <summary>
		/// Same key as the registrations on CalendarControl and CalendarFactory.
		/// </summary>
		public const string ControlType = "CalendarControl";
		public string ControlName => "日历";
		public Texture2D ThumbnailTexture => ResourceLoader.GetThumbnail(Type);
		public string Tooltip => "日历";
		public string Type => ControlType;
    }
}
