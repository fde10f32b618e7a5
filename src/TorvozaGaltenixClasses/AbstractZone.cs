/*
 * Base for zone tree nodes that holds the stored key, a colour string and a classification
 * reference. The colour is filled lazily: reading Color while it is empty derives a value from
 * cPKEY through GenerateColor. GetSystemDrawingColor then parses that string into a
 * System.Drawing.Color.
 */
using XSharp;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static System.Windows.Visibility;
using static Library_XSharp.Functions;
using static Languages.Language;
using System.Windows;

namespace Torvoza.Galtenix.Classes
{
    public abstract class AbstractZone : LevelItem
    {
        #region Fields
        /// <summary>
        /// Key of the row as last loaded or saved. GenerateColor hashes it, so it must not be null
        /// when a colour is generated.
        /// </summary>
        protected string cPKEY;
        protected string cColor;
        protected string cClassificationReference;
        #endregion

        #region Properties
        public virtual string Color
        {
            get
            {
                if (Empty(cColor))
                {
                    GenerateColor();
                }

                return cColor;
            }
            set
            {
                string cValue = value;
                if (cColor != cValue)
                {
                    cColor = cValue;
                    OnPropertyChanged("Color");
                }
            }
        }
        #endregion

        #region Constructors & Destructors
        public AbstractZone(int nId, string cName, Project oProject)
            : base(nId, cName, oProject)
        {
            // Replaces only null with empty, so GenerateColor's GetHashCode and the property
            // getters never meet null.
            cPKEY = cPKEY == null ? "" : cPKEY;
            cColor = cColor == null ? "" : cColor;
            cClassificationReference = cClassificationReference == null ? "" : cClassificationReference;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Next(0, 0xffffff) excludes its upper bound, and X6 pads to six hex digits, so a draw of
        /// 0xA1B2 becomes "#FF00A1B2".
        /// </summary>
        public virtual void GenerateColor()
        {
            // A random-looking opaque colour ("#FFRRGGBB") that is the same for the same key.
            cColor = string.Format("#FF{0:X6}", new System.Random(cPKEY.GetHashCode()).Next(0, 0xffffff));
        }

        public virtual System.Drawing.Color GetSystemDrawingColor(params __Usual[] args)
        {
            // The string read through Color, generated first if it is empty, is in #AARRGGBB form,
            // which ColorConverter parses as alpha followed by red, green and blue.
            return (System.Drawing.Color)new System.Drawing.ColorConverter().ConvertFromString(Color);
        }

        #endregion
    }
} // Torvoza.Galtenix.Classes
