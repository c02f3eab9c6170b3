/*
 * Module registered to load eagerly; Initialize ignores its parameter and only logs.
 */
using Tomato.Modularity;
using UnityEngine;

namespace CalendarControl
{
    [ModuleAttribute(OnDemand = false, ModuleName = "Calendar")]
    public class CalendarModule : IModule
    {
        public void Initialize(object parameter)
        {
			Debug.Log("Module <Calendar> Initialize");
        }
    }
}
