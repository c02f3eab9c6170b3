/*
 * Builds calendar controls. Create makes a fresh template with CalendarCreator and passes it to
 * the public Mount. Mount adds a CalendarControl to the template, then finds each fixed child path
 * and mounts it through the factory registered under that child's control type name. The private
 * Mount resolves that factory by key from the container and throws NotFoundComponentException when
 * it resolves to null.
 */
using Autofac;
using Common._3dpControl;
using OwnBuilt.UI;
using OwnBuilt.UI.Calendar;
using Tomato.Exceptions;
using UICommon._3dpControl;
using UnityDropdown;
using UnityEngine;
using UnityImage;
using UnityButton;

namespace CalendarControl
{
	[RegisterAttribute(typeof(IControlFactory), "CalendarControl")]
	public class CalendarFactory : IControlFactory
	{
		public IControl Create()
		{
			return Mount(new CalendarCreator().Create());
		}

		public IControl Mount(GameObject controlTemplate)
		{
			// The template must contain every child path below; each result is cast with `as`, so
			// a factory returning another control type leaves that property null.
			var control = controlTemplate.AddComponentAndInitialize<CalendarControl>();
			control.NavigationPanel = Mount(controlTemplate.transform.Find("NavigationPanel").gameObject, typeof(UnityImage.UnityImage).Name) as UnityImage.UnityImage;
			control.DateTimePanel = Mount(controlTemplate.transform.Find("DateTimePanel").gameObject, typeof(UnityImage.UnityImage).Name) as UnityImage.UnityImage;
			control.YearDropDown = Mount(controlTemplate.transform.Find("NavigationPanel/YearDropdown").gameObject, typeof(UnityDropdown.UnityDropdown).Name) as UnityDropdown.UnityDropdown;
			control.MonthDropDown = Mount(controlTemplate.transform.Find("NavigationPanel/MonthDropdown").gameObject, typeof(UnityDropdown.UnityDropdown).Name) as UnityDropdown.UnityDropdown;
			control.PreMonth = Mount(controlTemplate.transform.Find("NavigationPanel/PreMonth").gameObject, typeof(UnityButton.UnityButton).Name) as UnityButton.UnityButton;
			control.NextMonth = Mount(controlTemplate.transform.Find("NavigationPanel/NextMonth").gameObject, typeof(UnityButton.UnityButton).Name) as UnityButton.UnityButton;
			control.ReturnToday = Mount(controlTemplate.transform.Find("NavigationPanel/TodayButton").gameObject, typeof(UnityButton.UnityButton).Name) as UnityButton.UnityButton;
			return control;
		}

		private IControl Mount(GameObject controlTemplate, string controlName)
		{
			// The key is the type's short Name, for example "UnityButton" for
			// UnityButton.UnityButton.
			var controlFactory = DependencyInjection.Container.ResolveKeyed<IControlFactory>(controlName);
			if (controlFactory == null)
			{
				throw new NotFoundComponentException(nameof(controlFactory));
			}

			return controlFactory.Mount(controlTemplate);
		}
	}

}
