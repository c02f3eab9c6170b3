/*
 * Skins a calendar control from the asset names in SkinDefine. OnApply builds one child skin suite
 * per navigation part and registers it on the child found by path; these paths match the ones
 * CalendarFactory mounts. Every child suite is given this suite's DefaultIdentifier, so all parts
 * draw from the same identifier. The protected helpers skin arrays of day toggles for normal,
 * disabled, selected, highlighted and pressed states. Each helper builds an AssetSprite, registers
 * a callback that writes its sprite into the toggles, and then calls Apply. A nested suite handles
 * a dropdown's background and arrow.
 */
using Autofac;
using UICommon._3dpControl;
using UnityEngine;
using NAssetsDatabase;
using OwnBuilt.UI;
using OwnBuilt.UI.Calendar;
using UnityButton;
using UnityDropdown;
using UnityEngine.UI;
using UnityImage;

namespace CalendarControl
{
	/// <summary>
	/// 日历控件皮肤套件
	/// 
	/// Skin Suite For Calendar Control.
	/// </summary>
	[RegisterAttribute(typeof(SkinSuiteBase), typeof(CalendarControl))]
	public class CalendarSkinSuite : SkinSuiteBase
	{
		/// <summary>
		/// 默认标识符
		/// 
		/// Default Identifier
		/// </summary>
		public override string DefaultIdentifier { get; set; } = "64273643-6f97-4f43-bae1-1767946ac89c";

		/// <summary>
		/// 皮肤定义
		/// 
		/// Skin Define
		/// </summary>
		public CalendarSkinDefine SkinDefine { get; set; } = new CalendarSkinDefine();

		/// <summary>
		/// Both panels share PanelBackground. The two dropdowns get identical definitions, and the
		/// month buttons get four-state arrow definitions, left for PreMonth and right for
		/// NextMonth.
		/// </summary>
		protected override void OnApply(GameObject target)
		{
			//NavigationPanel设置皮肤
			UnityImageSkinSuite navigationPanelImageSuite = new UnityImageSkinSuite
			{
				DefaultIdentifier = DefaultIdentifier,
				AssetName = SkinDefine.PanelBackground
			};
			RegisterAsSkin(target.transform.Find("NavigationPanel").gameObject, navigationPanelImageSuite);
			//DateTimePanel设置皮肤
			UnityImageSkinSuite dateTimePanelImageSuite = new UnityImageSkinSuite
			{
				DefaultIdentifier = DefaultIdentifier,
				AssetName = SkinDefine.PanelBackground
			};
			// Same background asset as the navigation panel.
			RegisterAsSkin(target.transform.Find("DateTimePanel").gameObject, dateTimePanelImageSuite);
			//YearDropdown设置皮肤
			UnityDropDownSkinSuite yearDropDownSkinSuite = new UnityDropDownSkinSuite
			{
				DefaultIdentifier = DefaultIdentifier,
				SkinDefine = new DropDownSkinDefine
				{
					Background = SkinDefine.PanelBackground,
					DownLevelArrowNormal = SkinDefine.DropdownArrow
				}
			};
			RegisterAsSkin(target.transform.Find("NavigationPanel/YearDropdown").gameObject, yearDropDownSkinSuite);
			//MonthDropdown设置皮肤
			UnityDropDownSkinSuite monthDropDownSkinSuite = new UnityDropDownSkinSuite
			{
				DefaultIdentifier = DefaultIdentifier,
				SkinDefine = new DropDownSkinDefine
				{
					Background = SkinDefine.PanelBackground,
					DownLevelArrowNormal = SkinDefine.DropdownArrow
				}
			};
			// Same definition as the year dropdown.
			RegisterAsSkin(target.transform.Find("NavigationPanel/MonthDropdown").gameObject, monthDropDownSkinSuite);
			//PreMonth设置皮肤
			UnityButtonSkinSuite preMonthSkinSuite = new UnityButtonSkinSuite
			{
				DefaultIdentifier = DefaultIdentifier,
				ButtonSkinDefine = new ButtonSkinDefine
				{
					Normal = SkinDefine.LeftArrowNormal,
					Highlight = SkinDefine.LeftArrowHighlighted,
					Pressed = SkinDefine.LeftArrowPressed,
					Disable = SkinDefine.LeftArrowDisabled
				}
			};
			// Highlight, Pressed and Disable map onto the button's state sprites; the left arrow
			// set is used for the previous-month button.
			RegisterAsSkin(target.transform.Find("NavigationPanel/PreMonth").gameObject, preMonthSkinSuite);
			//NextMonth设置皮肤
			UnityButtonSkinSuite nextMonthSkinSuite = new UnityButtonSkinSuite
			{
				DefaultIdentifier = DefaultIdentifier,
				ButtonSkinDefine = new ButtonSkinDefine
				{
					Normal = SkinDefine.RightArrowNormal,
					Highlight = SkinDefine.RightArrowHighlighted,
					Pressed = SkinDefine.RightArrowPressed,
					Disable = SkinDefine.RightArrowDisabled
				}
			};
			RegisterAsSkin(target.transform.Find("NavigationPanel/NextMonth").gameObject, nextMonthSkinSuite);
			//TodayButton设置皮肤
			UnityImageSkinSuite todayButtonSkinSuite = new UnityImageSkinSuite
			{
				DefaultIdentifier = DefaultIdentifier,
				AssetName = SkinDefine.Today
			};
			// The today button is skinned as a plain image with the Today asset, not with the
			// four-state button suite.
			RegisterAsSkin(target.transform.Find("NavigationPanel/TodayButton").gameObject, todayButtonSkinSuite);
		}

		/// <summary>
        /// 设置日期Toggle正常和禁用情况下的皮肤
        /// </summary>
        /// <param name="target"></param>
        /// <param name="toggles"></param>
        protected void SetNormalAndDisable(GameObject target, Toggle[] toggles)
        {
            // Category.Internal and PackIdentifier select the asset; DateTimeNormal serves as both
            // normal and disabled look.
            AssetSprite dateTimeNormalSprite = new AssetSprite
            {
                PackIdentifier = DefaultIdentifier,
                Asset = SkinDefine.DateTimeNormal,
                Category = Category.Internal
            };
            // The callback reads dateTimeNormalSprite.Sprite when it runs, not when it is
            // registered.
            dateTimeNormalSprite.SetApplyCallback(target, delegate
            {
                foreach (var toggle in toggles)
                {
                    (toggle.targetGraphic as Image).sprite = dateTimeNormalSprite.Sprite;
                    // The sprite is written to the targetGraphic, cast to Image, before the
                    // Selectable is changed.
                    Selectable selectable = toggle.GetComponent<Selectable>();
                    // SpriteSwap is required for the highlighted and pressed sprites set by
                    // SetHighlighted and SetPressed to show; only this helper switches it on.
                    selectable.transition = Selectable.Transition.SpriteSwap;
                    // SpriteState is a struct, so it is copied, edited and assigned back; editing
                    // the copy alone would change nothing on the Selectable.
                    SpriteState spriteState = selectable.spriteState;
                    spriteState.disabledSprite = dateTimeNormalSprite.Sprite;
                    selectable.spriteState = spriteState;
                }
            });
            // Apply is called only after the callback is in place.
            dateTimeNormalSprite.Apply();
        }

        /// <summary>
        /// 设置日期Toggle选中标志皮肤
        /// </summary>
        /// <param name="target"></param>
        /// <param name="toggles"></param>
        protected void SetCheckmark(GameObject target, Toggle[] toggles)
        {
            // DateTimeSelected goes on each toggle's checkmark graphic, not on its background.
            AssetSprite checkmarkSprite = new AssetSprite
            {
                PackIdentifier = DefaultIdentifier,
                Asset = SkinDefine.DateTimeSelected,
                Category = Category.Internal
            };
            // Writes to toggle.graphic, cast to Image, which Unity shows while the toggle is on.
            checkmarkSprite.SetApplyCallback(target, delegate
            {
                foreach (var toggle in toggles)
                {
                    (toggle.graphic as Image).sprite = checkmarkSprite.Sprite;
                }
            });
            checkmarkSprite.Apply();
        }

        /// <summary>
        /// 设置日期Toggle高亮皮肤
        /// </summary>
        /// <param name="target"></param>
        /// <param name="toggles"></param>
        protected void SetHighlighted(GameObject target, Toggle[] toggles)
        {
            // Only the highlighted slot of the sprite state changes; other states are left as they
            // are.
            AssetSprite dateTimeHighlightedSprite = new AssetSprite
            {
                PackIdentifier = DefaultIdentifier,
                Asset = SkinDefine.DateTimeHighlighted,
                Category = Category.Internal
            };
            dateTimeHighlightedSprite.SetApplyCallback(target, delegate
            {
                foreach (var toggle in toggles)
                {
                    Selectable selectable = toggle.GetComponent<Selectable>();
                    // Copy, edit and assign back, as SpriteState is a struct.
                    SpriteState spriteState = selectable.spriteState;
                    spriteState.highlightedSprite = dateTimeHighlightedSprite.Sprite;
                    selectable.spriteState = spriteState;
                }
            });
            dateTimeHighlightedSprite.Apply();
        }

        /// <summary>
        /// 设置日期Toggle按下皮肤
        /// </summary>
        /// <param name="target"></param>
        /// <param name="toggles"></param>
        protected void SetPressed(GameObject target, Toggle[] toggles)
        {
            // Mirrors SetHighlighted but fills the pressed slot with DateTimePressed.
            AssetSprite dateTimePressedSprite = new AssetSprite
            {
                PackIdentifier = DefaultIdentifier,
                Asset = SkinDefine.DateTimePressed,
                Category = Category.Internal
            };
            dateTimePressedSprite.SetApplyCallback(target, delegate
            {
                foreach (var toggle in toggles)
                {
                    Selectable selectable = toggle.GetComponent<Selectable>();
                    SpriteState spriteState = selectable.spriteState;
                    // The pressed sprite is shown only under SpriteSwap transition.
                    spriteState.pressedSprite = dateTimePressedSprite.Sprite;
                    selectable.spriteState = spriteState;
                }
            });
            // The callback is registered before Apply, as in the other helpers.
            dateTimePressedSprite.Apply();
        }
		
		/// <summary>
		/// UnityDropDown皮肤套件
		/// 
		/// UnityDropDown Skin Suite
		/// </summary>
		private class UnityDropDownSkinSuite : SkinSuiteBase
		{
			/// <summary>
			/// 默认标识符
			/// 
			/// Default Identifier
			/// </summary>
			public override string DefaultIdentifier { get; set; }

			/// <summary>
			/// 皮肤定义
			/// 
			/// Skin Define
			/// </summary>
			public DropDownSkinDefine SkinDefine { get; set; } = new DropDownSkinDefine();

			/// <summary>
			/// Skins the dropdown object itself with Background and its child "Arrow" with
			/// DownLevelArrowNormal; DefaultIdentifier has no default and is set by whoever creates
			/// this suite.
			/// </summary>
			protected override void OnApply(GameObject target)
			{
				//为当前下拉列表设置Image皮肤
				UnityImageSkinSuite backgroundSkinSuite = new UnityImageSkinSuite
				{
					DefaultIdentifier = DefaultIdentifier,
					AssetName = SkinDefine.Background
				};
				// Registered on the target itself, not on a child.
				RegisterAsSkin(target, backgroundSkinSuite);

				//为Arrow设置Image皮肤
				UnityImageSkinSuite arrowSkinSuite = new UnityImageSkinSuite
				{
					DefaultIdentifier = DefaultIdentifier,
					AssetName = SkinDefine.DownLevelArrowNormal
				};
				// The dropdown must have a direct child named "Arrow".
				RegisterAsSkin(target.transform.Find("Arrow").gameObject, arrowSkinSuite);
			}
		}
	}
}
