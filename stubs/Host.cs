// Stand-in for the designer program that loads this plug-in, not the designer itself: only the members
// the plug-in calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autofac;
using Common._3dpControl;
using NAssetsDatabase;
using Newtonsoft.Json;
using Tomato.Modularity;
using UICommon._3dpControl;
using UICommon.Serialize;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class Designer
	{
		/// <summary>
		/// The host's start-up: registers each class carrying RegisterAttribute in Autofac keyed by its
		/// key as its service, then initializes each module that is not loaded on demand.
		/// </summary>
		public static void StartUp(params Assembly[] assemblies)
		{
			Type[] types = assemblies.SelectMany(assembly => assembly.GetTypes()).ToArray();
			ContainerBuilder builder = new ContainerBuilder();
			foreach (Type type in types)
			{
				foreach (RegisterAttribute register in type.GetCustomAttributes<RegisterAttribute>(false))
				{
					builder.RegisterType(type).Keyed(register.Key, register.Service);
				}
			}
			DependencyInjection.Container = builder.Build();
			foreach (Type type in types.Where(type => type.GetCustomAttribute<ModuleAttribute>()?.OnDemand == false))
			{
				((IModule)Activator.CreateInstance(type)).Initialize(null);
			}
		}

		/// <summary>
		/// The host's first frame on a mounted control: sends Start.
		/// </summary>
		public static void FirstFrame(GameObject root)
		{
			root.BroadcastMessage("Start");
		}
	}

	public class ChildControlFactory<T> : IControlFactory where T : Control
	{
		public IControl Create()
		{
			throw new NotSupportedException();
		}

		public IControl Mount(GameObject controlTemplate)
		{
			return controlTemplate.AddComponentAndInitialize<T>();
		}
	}
}

namespace Autofac
{
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class RegisterAttribute : Attribute
	{
		public RegisterAttribute(Type service, object key)
		{
			Service = service;
			Key = key;
		}

		public Type Service { get; }

		public object Key { get; }
	}

	public static class DependencyInjection
	{
		public static IContainer Container { get; set; }
	}
}

namespace Common
{
	public static class ResourceLoader
	{
		public static Texture2D GetThumbnail(string type)
		{
			string path = Path.Combine(AppContext.BaseDirectory, type + ".png");
			if (!File.Exists(path))
			{
				return null;
			}
			Texture2D texture = new Texture2D(2, 2) { name = type };
			texture.LoadImage(File.ReadAllBytes(path));
			return texture;
		}
	}
}

namespace Common._3dpControl
{
	public interface IControl
	{
	}

	public interface IControlFactory
	{
		IControl Create();

		IControl Mount(GameObject controlTemplate);
	}

	public interface IControlInfo
	{
		string ControlName { get; }

		Texture2D ThumbnailTexture { get; }

		string Tooltip { get; }

		string Type { get; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ControlCatalogAttribute : Attribute
	{
		public enum CatalogType
		{
			Desktop
		}

		public CatalogType Type { get; set; }
	}
}

namespace UICommon._3dpControl
{
	public class Control : MonoBehaviour, IControl
	{
		[JsonIgnore]
		public List<string> HiddenInspectorProperties { get; } = new List<string>();

		private void Awake()
		{
			OnAwake();
		}

		private void Start()
		{
			OnStart();
		}

		protected virtual void OnAwake()
		{
		}

		protected virtual void OnStart()
		{
		}

		public virtual void OnSerialize()
		{
		}

		public void HideInspectorProperty(string propertyName)
		{
			HiddenInspectorProperties.Add(propertyName);
		}
	}

	public static class ControlExtensions
	{
		public static T AddComponentAndInitialize<T>(this GameObject gameObject) where T : Component
		{
			T component = gameObject.AddComponent<T>();
			if (typeof(T).IsDefined(typeof(DefaultValueClassAttribute)))
			{
				foreach (PropertyInfo property in typeof(T).GetProperties())
				{
					System.ComponentModel.DefaultValueAttribute defaultValue = property.GetCustomAttribute<System.ComponentModel.DefaultValueAttribute>();
					if (defaultValue != null)
					{
						property.SetValue(component, defaultValue.Value);
					}
				}
			}
			return component;
		}
	}

	public abstract class SkinSuiteBase
	{
		public abstract string DefaultIdentifier { get; set; }

		public void Apply(GameObject target)
		{
			OnApply(target);
		}

		protected abstract void OnApply(GameObject target);

		protected void RegisterAsSkin(GameObject target, SkinSuiteBase skinSuite)
		{
			skinSuite.Apply(target);
		}
	}
}

namespace UICommon.Serialize
{
	[AttributeUsage(AttributeTargets.Class)]
	public class DefaultValueClassAttribute : Attribute
	{
	}
}

namespace Tomato.Modularity
{
	public interface IModule
	{
		void Initialize(object parameter);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ModuleAttribute : Attribute
	{
		public bool OnDemand { get; set; }

		public string ModuleName { get; set; }
	}
}

namespace Tomato.Exceptions
{
	public class NotFoundComponentException : Exception
	{
		public NotFoundComponentException(string message) : base(message)
		{
		}
	}
}

namespace NAssetsDatabase
{
	public enum Category
	{
		Internal
	}

	public class AssetSprite
	{
		private Action applyCallback;

		public string PackIdentifier { get; set; }

		public string Asset { get; set; }

		public Category Category { get; set; }

		public Sprite Sprite { get; private set; }

		public void SetApplyCallback(GameObject target, Action callback)
		{
			applyCallback = callback;
		}

		/// <summary>
		/// Loads the pack's named asset as a Sprite of that name, then runs the callback.
		/// </summary>
		public void Apply()
		{
			Sprite = new Sprite { name = Asset };
			applyCallback?.Invoke();
		}

		internal static Sprite Load(string packIdentifier, string asset)
		{
			AssetSprite assetSprite = new AssetSprite { PackIdentifier = packIdentifier, Asset = asset };
			assetSprite.Apply();
			return assetSprite.Sprite;
		}
	}
}

namespace UnityImage
{
	public class UnityImage : Control
	{
	}

	[Register(typeof(IControlFactory), nameof(UnityImage))]
	public class UnityImageFactory : Host.ChildControlFactory<UnityImage>
	{
	}

	public class UnityImageSkinSuite : SkinSuiteBase
	{
		public override string DefaultIdentifier { get; set; }

		public string AssetName { get; set; }

		protected override void OnApply(GameObject target)
		{
			target.GetComponent<Image>().sprite = AssetSprite.Load(DefaultIdentifier, AssetName);
		}
	}
}

namespace UnityDropdown
{
	public class UnityDropdown : Control
	{
	}

	[Register(typeof(IControlFactory), nameof(UnityDropdown))]
	public class UnityDropdownFactory : Host.ChildControlFactory<UnityDropdown>
	{
	}

	public class DropDownSkinDefine
	{
		public string Background;

		public string DownLevelArrowNormal;
	}
}

namespace UnityButton
{
	public class UnityButton : Control
	{
		public Control TextControl { get; set; }

		protected override void OnAwake()
		{
			Transform text = transform.Find("Text");
			TextControl = text?.gameObject.AddComponentAndInitialize<Control>();
		}
	}

	[Register(typeof(IControlFactory), nameof(UnityButton))]
	public class UnityButtonFactory : Host.ChildControlFactory<UnityButton>
	{
	}

	public class ButtonSkinDefine
	{
		public string Normal;

		public string Highlight;

		public string Pressed;

		public string Disable;
	}

	public class UnityButtonSkinSuite : SkinSuiteBase
	{
		public override string DefaultIdentifier { get; set; }

		public ButtonSkinDefine ButtonSkinDefine { get; set; } = new ButtonSkinDefine();

		protected override void OnApply(GameObject target)
		{
			target.GetComponent<Image>().sprite = AssetSprite.Load(DefaultIdentifier, ButtonSkinDefine.Normal);
			Button button = target.GetComponent<Button>();
			button.transition = Selectable.Transition.SpriteSwap;
			button.spriteState = new SpriteState
			{
				highlightedSprite = AssetSprite.Load(DefaultIdentifier, ButtonSkinDefine.Highlight),
				pressedSprite = AssetSprite.Load(DefaultIdentifier, ButtonSkinDefine.Pressed),
				disabledSprite = AssetSprite.Load(DefaultIdentifier, ButtonSkinDefine.Disable)
			};
		}
	}
}
