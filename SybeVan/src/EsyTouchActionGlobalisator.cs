/*
 * Looks up a localized string through ObjectGlobalizator.GetString for an object and a function
 * name. It always fills in the application's product name and current culture. The two-argument
 * overload passes string.Empty as the local variable, and the three-argument overload forwards the
 * caller's value.
 */
using System.Text;
using System.Windows.Forms;

using EsyGlobalization;

namespace SybeVan
{
    class EsyTouchActionGlobalisator
    {
        public static string TranslateString(object objt, string function)
        {
            return (EsyGlobalization.ObjectGlobalizator.GetString(
                                        Application.ProductName
                                        , Application.CurrentCulture
                                        , objt
                                        , function
                                        ,string.Empty));
        }

        public static string TranslateString(object objt, string function, string localVariable)
        {
            return (EsyGlobalization.ObjectGlobalizator.GetString(
                                        Application.ProductName
                                        , Application.CurrentCulture
                                        , objt
                                        , function
                                        , localVariable));
        }
    }
}
