/*
 * Reads skin elements and colors for whichever skin UserLookAndFeel.Default names at call time, so
 * results follow skin changes rather than being cached. Colors come three ways: by name from the
 * common skin's color table, by mapping a system color through the common skin, or through
 * CommonColors for status colors. GetResourceObject reads the assembly's resources, independent of
 * the skin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using DevExpress.Skins;
using DevExpress.LookAndFeel;


namespace Torradex.Winform.Contorls.Util
{
    /// <summary>
    /// UserSkin 皮肤帮助类,调用此类属性或者方法可以获取皮肤样式和值等
    /// </summary>
    public static class UserSkin
    {
        /// <summary>
        /// 获取皮肤元素MetroView样式集合
        /// </summary>
        public static List<SkinElement> Elements
        {
            get
            {
                // Each access builds a new list, so adding or removing items in the returned list
                // doesn't change the skin's own element set.
                var commonSkin = SkinManager.Default.Skins[UserLookAndFeel.Default.SkinName].CommonSkin;
                return commonSkin.GetElements().ToList();
            }
        }

        /// <summary>
        /// 获取指定产品的皮肤元素
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static List<SkinElement> GetElements(SkinProductId productId)
        {
            // Same lookup as Elements, but reads the sub-skin that productId selects instead of
            // the common skin.
            var productSkin = SkinManager.Default.Skins[DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName].GetSkin(productId);
            return productSkin.GetElements().ToList();
        }
        /// <summary>
        /// 获取系统颜色
        /// </summary>
        /// <param name="colorName"></param>
        /// <returns></returns>
        public static Color GetSystemColor(string colorName)
        {
            var commonSkin = SkinManager.Default.Skins[UserLookAndFeel.Default.SkinName].CommonSkin;
            return commonSkin.Colors.GetColor(colorName);
        }

        /// <summary>
        /// 获取皮肤相对颜色
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static Color GetSystemColor(Color color)
        {
            var skin = SkinManager.Default.Skins[UserLookAndFeel.Default.SkinName];
            // When the active skin name isn't registered, the input color comes back unchanged
            // instead of a mapped one.
            if (skin != null)
            {
                return skin.CommonSkin.GetSystemColor(color);
            }
            else
                return color;

        }

        /// <summary>
        /// 获取系统皮肤的正确性,警告,异常,信息颜色等
        /// </summary>
        /// <param name="skinColor">选择颜色类型</param>
        /// <returns></returns>
        public static Color GetSystemColor(UserSkinColors skinColor)
        {
            var lookAndFeel = DevExpress.LookAndFeel.UserLookAndFeel.Default;
            var skin = SkinManager.Default.Skins[lookAndFeel.SkinName];
            if (skin != null)
            {
                switch (skinColor)
                {
                    case UserSkinColors.Critical:
                        return CommonColors.GetCriticalColor(lookAndFeel);
                    case UserSkinColors.Infomation:
                        return CommonColors.GetInformationColor(lookAndFeel);
                    case UserSkinColors.Querstion:
                        return CommonColors.GetQuestionColor(lookAndFeel);
                    case UserSkinColors.Warning:
                        return CommonColors.GetWarningColor(lookAndFeel);
                    default:
                        // Other values are looked up by enum member name in the color table; an
                        // undefined value gives a null name.
                        return CommonColors.GetSystemColor(Enum.GetName(typeof(UserSkinColors), skinColor));
                }
            }
            // Unregistered skin: returns the default Color, whose IsEmpty is true, so callers can
            // test for that.
            return new Color();
        }

        /// <summary>
        /// 获取资源文件
        /// </summary>
        /// <param name="name">文件名</param>
        /// <returns></returns>
        public static Object GetResourceObject(string name)
        {
            // Returns null when no resource has this name; the caller must cast the result to the
            // expected type.
            return Torradex.Winform.Contorls.Properties.Resources.ResourceManager.GetObject(name);
        }

    }
}
