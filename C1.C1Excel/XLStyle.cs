/*
 * Holds a worksheet cell's formatting in two forms that are kept in step: editable values (font,
 * colors, format string, alignment, wrap) and the packed fields of a binary XF record. A style
 * read by a BiffReader or built from raw indices is unpacked by UpdateGDI. Before Save writes the
 * record, UpdateBiff packs the editable values back, reusing or adding entries in the owning
 * book's shared font and format tables. Border, diagonal, pattern, rotation and lock setters write
 * straight into the packed fields, and the alignment and border-style setters also update bits of
 * the _used attribute byte. Static helpers translate format strings between .NET and Excel syntax
 * while leaving quoted and escaped text alone, and map colors to and from an indexed palette by
 * nearest match.
 */
using System;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace C1.C1Excel
{
    /// <summary>
    /// Describes the style of cells in an XLSheet.
    /// </summary>
    public class XLStyle : ICloneable
    {
        /// <summary>
        /// Packs the editable values into the XF fields. Each group first clears its attribute bit
        /// and resets its field, then sets both again only when the style defines something. A
        /// group cleared since the last pass therefore ends up undefined, with index 0 for format
        /// and font, the default alignment byte or the default color word. Format and font lookups
        /// reuse a book entry when one matches, so styles with equal values share an index. Borders
        /// are not packed here because their setters already write _icvLeft and _icvTop.
        /// </summary>
        internal void UpdateBiff()
        {
		    // just in case it's a built-in style
		    SetAttribute(AttributeFlags.Protection, true);

            // format
            _ifmt = -1;
            // Format never returns null, so only the empty string means no format and leaves _ifmt
            // at 0.
            SetAttribute(AttributeFlags.Format, false);
            if (Format != null && Format.Length > 0)
            {
                SetAttribute(AttributeFlags.Format, true);
                string fmt = Format;
                // reuse format if it's already defined, keep max key
                short keyMax = 0;
                // keyMax ends up as the last key enumerated. _formats is a ListDictionary that
                // StartSave refills in ascending order, so that is the largest. The search stops at
                // the first format string that matches.
                foreach (short key in _book._formats.Keys)
                {
                    keyMax = key;
                    // String == is an ordinal comparison, so formats that differ only in case or
                    // spacing get separate keys.
                    if ((string)_book._formats[key] == fmt)
                    {
                        _ifmt = key;
                        break;
                    }
                }
                // no good, define new one (user-defined start at 164)
                if (_ifmt < 0)
                {
                    // Example: with keys 0..49 and 164..165 and no match, keyMax ends at 165 and
                    // the new key is 166; if no key reaches 163, Math.Max lifts the new key to
                    // 164.
                    _ifmt = (short)Math.Max(164, keyMax + 1);
                    // Storing the key here lets any later style with the same string find and
                    // reuse it in the loop above.
                    _book._formats[_ifmt] = fmt;
                }
            }
            // make sure we produce a valid value
            if (_ifmt < 0) _ifmt = 0;

            // font
            _ifnt = -1;
            SetAttribute(AttributeFlags.Font, false);
            {
                // The ForeColor setter stores every alpha-0 color as Color.Transparent itself, so
                // this equality test catches each transparent color.
                if (Font != null || ForeColor != Color.Transparent)
                {
                    SetAttribute(AttributeFlags.Font, true);
                    Font fnt = Font;
                    Color clr = ForeColor;
                    // A style that sets only a color still needs a font entry, so it takes the
                    // book's default font; a style that sets only a font gets the system
                    // window-text color.
                    if (fnt == null) fnt = _book.DefaultFont;
                    if (clr == Color.Transparent) clr = SystemColors.WindowText;
                    // Fonts are matched by palette index, not exact RGB, so two colors that round
                    // to the same index share one font entry.
                    int icv = IndexFromColor(clr);

                    // find old one
                    for (short i = 0; i < _book._fonts.Count; i++)
                    {
                        XLFont xlfnt = (XLFont)_book._fonts[i];
                        if (xlfnt.Font.Equals(fnt) && xlfnt.ColorIndex == icv)
                        {
                            _ifnt = i;
                            break;
                        }
                    }
                    // not found, create new one
                    if (_ifnt < 0)
                    {
                        XLFont f = new XLFont(fnt, clr);
                        _book._fonts.Add(f);
                        // The new entry's index is its list position, Count - 1, stored as a
                        // short.
                        _ifnt = (short)(_book._fonts.Count - 1);
                    }
                }
                // make sure we produce a valid value
                if (_ifnt < 0) _ifnt = 0;
            }

            // alignment
			_alc = 0x20; // 0x20 is the default; use that if we have no conflicting attributes
			// From here the Align bit is recomputed from horizontal, vertical and wrap, replacing
			// whatever the individual setters left.
			SetAttribute(AttributeFlags.Align, false);
            {
                if ((AlignHorz != XLAlignHorzEnum.Undefined) ||
                    (AlignVert != XLAlignVertEnum.Undefined) ||
                    WordWrap)
                {
                    SetAttribute(AttributeFlags.Align, true);
                    // Bit 3 holds wrap, bits 0-2 horizontal and bits 4-5 vertical: wrap on with
                    // horizontal value 2 and vertical value 1 packs to 0x08 | 0x02 | 0x10 = 0x1A.
                    // The default 0x20 reads back as vertical value 2, horizontal 0, no wrap.
                    _alc = (byte)(WordWrap ? 8 : 0);
                    // Undefined horizontal falls back to value 0 and undefined vertical to Bottom,
                    // so a style that defines only wrap still packs a full alignment byte.
                    XLAlignHorzEnum ha = (AlignHorz == XLAlignHorzEnum.Undefined)
                        ? 0 : AlignHorz;
                    _alc |= (byte)((int)ha & 7);
                    XLAlignVertEnum va = (AlignVert == XLAlignVertEnum.Undefined) 
                        ? XLAlignVertEnum.Bottom : AlignVert;
                    _alc |= (byte)(((int)va << 4) & 0x30);
                }
            }

            // color, background pattern
            _icvFore = 0x20C0;
            // UpdateGDI reads the default word 0x20C0 back as background index 0x40 (0x20C0 &
            // 0x7F) and pattern index 0x41 (0x20C0 >> 7), which ColorFromIndex maps to the system
            // window-frame and window colors.
            SetAttribute(AttributeFlags.Background, false);
            {
                if (BackColor != Color.Transparent)
                {
                    SetAttribute(AttributeFlags.Background, true);
                    // A transparent PatternColor becomes the window index 0x41 in IndexFromColor.
                    int back = IndexFromColor(BackColor);
                    int pattern = IndexFromColor(PatternColor);
                    // Each index keeps 7 bits: background index 5 with pattern index 0x41 packs to
                    // 5 | (0x41 << 7) = 5 | 0x2080 = 0x2085.
                    _icvFore = (short)((back & 0x7F) | ((pattern << 7) & 0x3F80));
                }
                // fix missing border colors
                if (IsDefined(AttributeFlags.Border))
                {
                    // Black goes through IndexFromColor, so the stored value is the palette index
                    // nearest to black.
                    if (IsTransparent(BorderColorLeft)) BorderColorLeft = Color.Black;
                    if (IsTransparent(BorderColorTop)) BorderColorTop = Color.Black;
                    if (IsTransparent(BorderColorRight)) BorderColorRight = Color.Black;
                    if (IsTransparent(BorderColorBottom)) BorderColorBottom = Color.Black;
                }
            }
        }
        
        // shallow copy
        public object Clone()
        {
            // The packed fields and colors are copied by value, while the clone shares the same
            // book and Font reference with the original.
            return this.MemberwiseClone();
        }
        
        #region Overrides

        /// <summary>
        /// Default font.
        /// </summary>
        public Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                // Null means the style leaves the font undefined; UpdateBiff then sets the font
                // bit only if ForeColor is set.
                _font = value;
            }
        }
        /// <summary>
        /// Font color.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                // Every alpha-0 color is stored as Color.Transparent itself because Color equality
                // also compares names, and UpdateBiff tests against Color.Transparent with ==.
                _foreColor = IsTransparent(value) ? Color.Transparent : value;
            }
        }
        /// <summary>
        /// Background color.
        /// </summary>
        public Color BackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                // Color and pattern move together: clearing the color clears the pattern, and an
                // opaque color with no pattern gets a solid one, while an existing pattern is
                // kept.
                if (IsTransparent(value))
                {
                    _backColor = Color.Transparent;
                    BackPattern = XLPatternEnum.None;
                }
                else
                {
                    _backColor = value;
                    if (BackPattern == XLPatternEnum.None)
                        BackPattern = XLPatternEnum.Solid;
                }
            }
        }
        /// <summary>
        /// Background pattern.
        /// </summary>
        public XLPatternEnum BackPattern
        {
            get
            {
                // The pattern occupies bits 26-31 of _icvTop, above the top, bottom and diagonal
                // border fields.
                return (XLPatternEnum)((short)(_icvTop >> 26));
            }
            set
            {
                // erase pattern from _icvTop
                long withoutPattern = (long)((uint)_icvTop & 0x3FFFFFF);
                // The mask 0x3FFFFFF keeps bits 0-25, and the new value is shifted into bits 26
                // and up.
                _icvTop = (int)(withoutPattern | (((short)value) << 26));
            }
        }
        /// <summary>
        /// Pattern color.
        /// </summary>
        public Color PatternColor
        {
            get
            {
                return _patternColor;
            }
            set
            {
                // Normalized like ForeColor, so a transparent pattern color compares equal to
                // Color.Transparent and packs as the window index.
                _patternColor = IsTransparent(value) ? Color.Transparent : value;
            }
        }
        
        /// <summary>
        /// Excel format that controls how values are displayed (number, currency, date/time, etc.)
        /// </summary>
        public string Format
        {
            get
            {
                // A null format reads back as the empty string, which UpdateBiff treats as no
                // format.
                if (_format == null) return string.Empty;
                return _format;
            }
            set
            {
                _format = value;
            }
        }
        /// <summary>
        /// Horizontal text alignment.
        /// </summary>
        public XLAlignHorzEnum AlignHorz
        {
            get
            {
                return _alignHorz;
            }
            set
            {
                _alignHorz = value;
                // The Align bit follows the last value set here; UpdateBiff recomputes it from
                // horizontal, vertical and wrap before saving.
                SetAttribute(AttributeFlags.Align, (value != XLAlignHorzEnum.Undefined));
            }
        }
        /// <summary>
        /// Vertical text alignment.
        /// </summary>
        public XLAlignVertEnum AlignVert
        {
            get
            {
                return _alignVert;
            }
            set
            {
                _alignVert = value;
                SetAttribute(AttributeFlags.Align, (value != XLAlignVertEnum.Undefined));
            }
        }
        /// <summary>
        /// Word-wrap the text if it exceeds column width.
        /// </summary>
        public bool WordWrap
        {
            get
            {
                return _wrap;
            }
            set
            {
                _wrap = value;
                // Setting false also marks alignment as defined until UpdateBiff recomputes the
                // bit.
                SetAttribute(AttributeFlags.Align, true);
            }
        }
        /// <summary>
        /// Text rotation in degrees.
        /// </summary>
        public int Rotation
        {
            get
            {
                return _rot;
            }
            set
            {
                // The cast keeps only the low 8 bits, so 300 is stored as 44; the value goes
                // straight to the packed field and UpdateBiff does not change it.
                _rot = (byte)value;
                SetAttribute(AttributeFlags.Align, true);
            }
        }
        /// <summary>
        /// Determines whether the cell values can be modified (only applies when sheet is protected).
        /// </summary>
        public bool Locked
        {
            get
            {
                // The lock state is bit 0 of _flocked; the setter keeps the other bits, such as
                // the built-in flag 0x04 read by IsBuiltIn.
                return ((int)_flocked & 1) != 0;
            }
            set
            {
                int f = ((int)_flocked & ~1);
                if (value)
                {
                    f |= 1;
            }
				_flocked = (short)f;
			}
		}
        /// <summary>
        /// Sets all borders (left, top, right and bottom) to the same line style.
        /// </summary>
        /// <param name="style">Line style.</param>
        public void SetBorderStyle(XLLineStyleEnum style)
        {
            // Each setter in the chain rewrites its own nibble of _icvLeft and recomputes the
            // Border bit.
            BorderLeft = BorderTop = BorderRight = BorderBottom = style;
        }
        /// <summary>
        /// Sets all borders (left, top, right and bottom) to the same line color.
        /// </summary>
        /// <param name="color">Line color.</param>
        public void SetBorderColor(Color color)
        {
            // Each side stores the nearest palette index rather than the exact color, and a
            // transparent color clears each index to 0.
            BorderColorLeft = BorderColorTop = BorderColorRight = BorderColorBottom = color;
        }

        // helper for assigning border values in _icvLeft
        /// <summary>
        /// Left border style.
        /// </summary>
        public XLLineStyleEnum BorderLeft
        {
            get
            {
                // _icvLeft packs the four line styles as nibbles (left bits 0-3, right 4-7, top
                // 8-11, bottom 12-15), then the left color in bits 16-22, the right color in 23-29
                // and the diagonal flags in 30-31.
                return (XLLineStyleEnum)((byte)(_icvLeft & 0xF));
            }
            set
            {
                _icvLeft &= (~0xF);
                _icvLeft |= (byte)value;
                SetBorderAttribute();
            }
        }
        /// <summary>
        /// Right border style.
        /// </summary>
        public XLLineStyleEnum BorderRight
        {
            get
            {
                return (XLLineStyleEnum)((byte)((_icvLeft >> 4) & 0xF));
            }
            set
            {
                _icvLeft &= (~0xF0);
                // Example: setting right to style 2 when _icvLeft is 0x0001 clears bits 4-7 and
                // ORs in 0x20, giving 0x0021.
                _icvLeft |= ((byte)value << 4);
                SetBorderAttribute();
            }
        }
        /// <summary>
        /// Top border style.
        /// </summary>
        public XLLineStyleEnum BorderTop
        {
            get
            {
                return (XLLineStyleEnum)((byte)((_icvLeft >> 8) & 0xF));
            }
            set
            {
                _icvLeft &= (~0xF00);
                _icvLeft |= ((byte)value << 8);
                SetBorderAttribute();
            }
        }
        /// <summary>
        /// Bottom border style.
        /// </summary>
        public XLLineStyleEnum BorderBottom
        {
            get
            {
                return (XLLineStyleEnum)((byte)((_icvLeft >> 12) & 0xF));
            }
            set
            {
                _icvLeft &= (~0xF000);
                _icvLeft |= ((byte)value << 12);
                SetBorderAttribute();
            }
        }
        private void SetBorderAttribute()
        {
            // The Border bit is set when any of the four sides has a style other than None;
            // diagonal lines do not count.
            bool hasBorder = true;
            if (BorderLeft == XLLineStyleEnum.None &&
                BorderRight == XLLineStyleEnum.None &&
                BorderTop == XLLineStyleEnum.None &&
                BorderBottom == XLLineStyleEnum.None)
            {
                hasBorder = false;
            }
            SetAttribute(AttributeFlags.Border, hasBorder);
        }
        /// <summary>
        /// Left border color.
        /// </summary>
        public Color BorderColorLeft
        {
            get
            {
                // A cleared index reads back as ColorFromIndex(0), a palette color, never
                // Color.Transparent.
                return ColorFromIndex((int)((uint)(_icvLeft & 0x7F0000)) >> 16);
            }
            set
            {
                // After clearing, a transparent color leaves index 0; any other color is reduced
                // to its nearest palette index and shifted into bits 16-22.
                _icvLeft &= (~0x7F0000);
                if (!IsTransparent(value))
                {
                    _icvLeft |= (IndexFromColor(value) << 16);
                }
            }
        }
        /// <summary>
        /// Right border color.
        /// </summary>
        public Color BorderColorRight
        {
            get
            {
                // The right color occupies bits 23-29 (mask 0x3F800000).
                return ColorFromIndex((int)((uint)(_icvLeft & 0x3F800000)) >> 23);
            }
            set
            {
                _icvLeft &= (~0x3F800000);
                if (!IsTransparent(value))
                {
                    _icvLeft |= (IndexFromColor(value) << 23);
                }
            }
        }

        // helper for assigning border colors in _icvTop
        /// <summary>
        /// Top border color.
        /// </summary>
        public Color BorderColorTop
        {
            get
            {
                // _icvTop holds the top color in bits 0-6, the bottom color in 7-13, the diagonal
                // color in 14-20, the diagonal style in 21-24 and the background pattern from bit
                // 26.
                return ColorFromIndex(_icvTop & 0x7F);
            }
            set
            {
                _icvTop &= (~0x7F);
                if (!IsTransparent(value))
                {
                    _icvTop |= (ushort)IndexFromColor(value);
                }
            }
        }
        /// <summary>
        /// Bottom border color.
        /// </summary>
        public Color BorderColorBottom
        {
            get
            {
                // Example: bottom index 8 is stored as 8 << 7 = 0x400.
                return ColorFromIndex((int)((uint)(_icvTop & 0x3F80)) >> 7);
            }
            set
            {
                _icvTop &= (~0x3F80);
                if (!IsTransparent(value))
                {
                    _icvTop |= (IndexFromColor(value) << 7);
                }
            }
        }
        /// <summary>
        /// Diagonal border that goes from lower-left to upper right (slash), from upper-left to lower-right (backslash), or both (X).
        /// </summary>
        public XLDiagonalFlags Diagonal
        {
            get
            {
                // The long mask still isolates bits 30-31 when _icvLeft is negative and is
                // sign-extended, and the shift leaves a value from 0 to 3.
                return (XLDiagonalFlags)((byte)((_icvLeft & 0xC0000000L) >> 30));
            }
            set
            {
                // Only the two flag bits are cleared; a flag value of 2 or 3 shifted by 30 sets
                // bit 31 and makes _icvLeft negative, which the getter handles.
                _icvLeft &= 0x3FFFFFFF;
                _icvLeft |= ((int)value << 30);
            }
        }
        /// <summary>
        /// Diagonal border style.
        /// </summary>
        public XLLineStyleEnum DiagonalStyle
        {
            get
            {
                // The diagonal style takes bits 21-24 of _icvTop.
                return (XLLineStyleEnum)((byte)((int)((uint)_icvTop & 0x1E00000) >> 21));
            }
            set
            {
                _icvTop &= (~0x1E00000);
                _icvTop |= ((int)(value) << 21);
            }
        }
        /// <summary>
        /// Diagonal border color.
        /// </summary>
        public Color DiagonalColor
        {
            get
            {
                // The diagonal color takes bits 14-20 of _icvTop.
                return ColorFromIndex((int)((uint)(_icvTop & 0x1FC000)) >> 14);
            }
            set
            {
                _icvTop &= (~0x1FC000);
                if (!IsTransparent(value))
                {
                    _icvTop |= (IndexFromColor(value) << 14);
                }
            }
        }
        #endregion

        #region Internals

        /// <summary>
        /// Converts a .NET format for values of dataType. For a DateTime result that has no '$-'
        /// tag yet, the culture LCID is read once from Application.CurrentCulture and cached in
        /// _lcid, and 1041 adds the [$-411] prefix. The inner conversion adds the same tag when
        /// CultureInfo.CurrentCulture has that LCID, and the '$-' check then stops a second copy.
        /// </summary>
        public static string FormatDotNetToXL(string fmt, Type dataType)
        {
            fmt = FormatDotNetToXLInternal(fmt, dataType);

            // localize date/times to Japanese
            if (dataType == typeof(DateTime) && fmt.IndexOf("$-") < 0)
            {
                if (_lcid < 0)
                {
                    // If reading the culture fails, 0 is stored, so the read is not retried and no
                    // tag is added.
                    try {_lcid = Application.CurrentCulture.LCID;}
                    catch {_lcid = 0;}
                }
                if (_lcid == 1041) fmt = "[$-411]" + fmt;
            }
            return fmt;
        }
        /// <summary>
        /// A null type still allows date/time rewriting, but an empty format returns empty rather
        /// than the short date, and the cached-culture step is skipped.
        /// </summary>
        public static string FormatDotNetToXL(string fmt)
        {
            return FormatDotNetToXLInternal(fmt, null);
        }

        private static string FormatDotNetToXLInternal(string fmt, Type dataType)
        {
            // The table is built on first use and maps each .NET standard date/time letter to a
            // case number in the switch below; keys are case-sensitive, so 'd' and 'D' pick
            // different patterns.
            if (s_netToExcel == null)
            {
                Hashtable h = new Hashtable(34, 0.5f);
                h["D"] = 0; h["d"] = 1;
                h["t"] = 2; h["T"] = 3;
                h["f"] = 4; h["F"] = 5;
                h["g"] = 6; h["G"] = 7;
                h["m"] = 8; h["M"] = 9;
                h["r"] = 10; h["R"] = 11;
                h["s"] = 12; h["u"] = 13; h["U"] = 14;
                h["y"] = 15; h["Y"] = 16;
                s_netToExcel = h;
            }

            if (fmt == null || fmt.Length == 0)
            {
                // An empty format for a DateTime becomes the standard short date letter "d", which
                // is translated below. For anything else it stays empty.
                if (dataType != typeof(DateTime)) return string.Empty;
                fmt = "d";
            }
            // Null, object and DateTime allow the date/time rewriting below; any other type skips
            // it.
            bool dateTimeFormat = (dataType == null || dataType == typeof(object) || dataType == typeof(DateTime));
            NumberFormatInfo ni = CultureInfo.CurrentCulture.NumberFormat;
            // Without an explicit digit count the culture's decimal digits apply: with 2, "N"
            // gives "#,##0.00".
            int digits = ni.NumberDecimalDigits;
            DateTimeFormatInfo dti = CultureInfo.CurrentCulture.DateTimeFormat;

            // support format specifiers like {0:P3} (letter followed by digit(s))
            if (_rxCharDigits.Match(fmt).Success)
            {
                // "P3" splits into the letter P and 3 digits and is then treated as numeric even
                // for DateTime, giving "0.000%". If the digits overflow int.Parse, the catch
                // leaves fmt and digits unchanged.
                try
                {
                    digits = int.Parse(fmt.Substring(1));
                    fmt = fmt.Substring(0, 1);
                    dateTimeFormat = false;
                }
                catch {}
            }
            string decimals = string.Empty;
            // Zero digits produce no decimal point: "N0" gives "#,##0" and "P0" gives "0%".
            if (digits > 0) decimals = "." + new string('0', digits);
            switch ((fmt))
            {
                case "c": 
                case "C":
                    // Currency ignores the digit count and always returns this fixed accounting
                    // pattern with a dollar sign.
                    return "_(\"$\"* #,##0.00_);_(\"$\"* \\(#,##0.00\\);_(\"$\"* \"-\"??_);_(@_)";
                case "n":
                case "N":
                    return string.Format ("#,##0{0}", decimals);
                case "p":
                case "P":
                    return string.Format ("0{0}%", decimals);
            }
            if (!dateTimeFormat)
            {
                // "D" pads to at least one zero ("D5" gives "00000"), "F" gives fixed decimals and
                // "G" maps to the empty format; other letters fall through to the quote step
                // unchanged.
                switch ((fmt))
                {
                    case "D":
                    case "d":
                        return new string('0', Math.Max(1, digits));
                    case "f":
                    case "F":
                        return string.Format ("0{0}", decimals);
                    case "g":
                    case "G":
                        return string.Empty;
                }
            }
            if (dateTimeFormat)
            {
                // Letters not in the table, and custom patterns such as "dd/MM/yyyy", miss the
                // lookup and are rewritten as they stand.
                object key = s_netToExcel[fmt];
                if (key != null)
                {
                    switch ((int)key)
                    {
                        case 0: fmt = dti.LongDatePattern; break;
                        case 1: fmt = dti.ShortDatePattern; break;
                        case 2: fmt = dti.ShortTimePattern; break;
                        case 3: fmt = dti.LongTimePattern; break;
                        case 4: fmt = string.Format("{0} {1}",dti.LongDatePattern,dti.ShortTimePattern); break;
                        case 5: fmt = string.Format("{0} {1}",dti.LongDatePattern,dti.LongTimePattern); break;
                        case 6: fmt = string.Format("{0} {1}",dti.ShortDatePattern,dti.ShortTimePattern); break;
                        case 7: fmt = string.Format("{0} {1}",dti.ShortDatePattern,dti.LongTimePattern); break;
                        case 8: case 9: fmt = dti.MonthDayPattern; break;
                        // The RFC1123 and sortable patterns contain single-quoted literals; the
                        // quote-aware replacements below leave them alone, and the last step turns
                        // their quotes into double quotes.
                        case 10: case 11: fmt = dti.RFC1123Pattern; break;
                        case 12: fmt = dti.SortableDateTimePattern; break;
                        case 13: fmt = dti.UniversalSortableDateTimePattern; break;
                        case 14: fmt = dti.FullDateTimePattern; break;
                        case 15: case 16: fmt = dti.YearMonthPattern; break;
                    }
                }
            }
            if (dateTimeFormat)
            {
                // lcfmt is taken once, before any rewriting, so both tests judge the original
                // pattern: unquoted 's', 'a' or ':' marks a time, and unquoted 'd', 'y' or '/'
                // marks a date.
                string lcfmt = fmt.ToLower();
                if (IndexOfAnyUnquoted(lcfmt, _timeChars) > -1)
                {
                    // ".ff" goes before ".f"; in the other order ".ff" would become ".0f".
                    fmt = ReplaceUnquoted(fmt, ".ff", ".00");
                    fmt = ReplaceUnquoted(fmt, ".f", ".0");
                    // When a 't' designator is present, hours are raised to 'H': "h:mm tt" becomes
                    // "H:mm tt" here and "H:mm AM/PM" below.
                    if (fmt.IndexOf('t') > -1) fmt = ReplaceUnquoted(fmt, "h", "H");
                }
                if (IndexOfAnyUnquoted(lcfmt, _dateChars) > -1)
                {
                    // Months go to lowercase, days and years to uppercase: "M/d/yyyy" becomes
                    // "m/D/YYYY".
                    fmt = ReplaceUnquoted(fmt, "M", "m");
                    fmt = ReplaceUnquoted(fmt, "d", "D");
                    fmt = ReplaceUnquoted(fmt, "y", "Y");
                }
                // "tt" must be replaced before "t", otherwise each t of "tt" would become its own
                // "A/P".
                fmt = ReplaceUnquoted(fmt, "tt", "AM/PM");
                fmt = ReplaceUnquoted(fmt, "t", "A/P");
                // This reads the current culture directly, separately from the value cached by the
                // public overload.
                if (CultureInfo.CurrentCulture.LCID == 1041) fmt = "[$-411]" + fmt;
            }
            // Excel quotes literal text with double quotes, so every single quote becomes a double
            // quote, inside quotes or not.
            fmt = fmt.Replace("'", "\"");
            return fmt;
        }

        /// <summary>
        /// Built lazily by FormatDotNetToXLInternal and then shared by all calls.
        /// </summary>
        private static Hashtable s_netToExcel;

        /// <summary>
        /// Maps an Excel number format to a .NET format string.
        /// </summary>
        public static string FormatXLToDotNet(string fmt)
        {
            return FormatXLToDotNetInternal(fmt);
        }

        /// <summary>
        /// Rewrites in a fixed order: currency tags, other bracket codes, fractions, Excel padding
        /// and text characters, date/time letters, then quotes. For example "[$abc-x]#,##0" first
        /// becomes "'abc'#,##0". A tag such as "[$-411]" has nothing before its dash, so the
        /// currency pattern skips it and the bracket pattern removes it, along with codes such as
        /// "[Red]". A trailing " ?/?" becomes ".####".
        /// </summary>
        private static string FormatXLToDotNetInternal(string fmt)
        {
            // Null and empty come back as given, and "General" in any case maps to the empty .NET
            // format.
            if (fmt == null || fmt.Length == 0) return fmt;
            if (string.Compare(fmt, "General", true) == 0) return string.Empty;

            // handle currency
            fmt = _rxCurrency.Replace(fmt, "'$1'");

            // handle brackets
            fmt = _rxBrackets.Replace(fmt, string.Empty);

            // remove fractions
            fmt = _rxFraction.Replace(fmt, ".####");

            // remove excel formatting characters
            fmt = ReplaceUnquoted(fmt, "*", string.Empty);
            // Only the unquoted backslash is dropped; the character that followed it stays as
            // plain text.
            fmt = ReplaceUnquoted(fmt, "\\", string.Empty);
            // The two-character codes go before the lone "_" so their second character is removed
            // too; a lone "_" leaves the character after it in place.
            fmt = ReplaceUnquoted(fmt, "_(", string.Empty);
            fmt = ReplaceUnquoted(fmt, "_)", string.Empty);
            fmt = ReplaceUnquoted(fmt, "_-", string.Empty);
            fmt = ReplaceUnquoted(fmt, "_", string.Empty);
            // '@' is Excel's text placeholder and is simply removed.
            fmt = ReplaceUnquoted(fmt, "@", string.Empty);
            // Excel's "e" year code becomes "yyyy"; an uppercase "E" is the exponent marker.
            fmt = ReplaceUnquoted(fmt, "e", "yyyy");

            // handle date/time formats
            string lcfmt = fmt.ToLower();
            // lcfmt is taken after the cleanup but before any letter rewriting, so the date and
            // time tests share one snapshot.
            if (IndexOfAnyUnquoted(lcfmt, _timeChars) > -1)
            {
                // time
                fmt = ReplaceUnquoted(fmt, "h", "H");
                // Fractional seconds ".00" and ".0" become "ff" and "f", the longer first so ".00"
                // is not split.
                fmt = ReplaceUnquoted(fmt, "S", "s");
                fmt = ReplaceUnquoted(fmt, ".00", ".ff");
                fmt = ReplaceUnquoted(fmt, ".0", ".f");
                // With a date present, only M right after a colon is minutes; without a date,
                // every M is minutes.
                if (IndexOfAnyUnquoted(lcfmt, _dateChars) > -1)
                {
                    // both time and date
                    fmt = ReplaceUnquoted(fmt, ":MM", ":mm");
                    fmt = ReplaceUnquoted(fmt, ":M", ":m");
                }
                else
                {
                    // time only
                    fmt = ReplaceUnquoted(fmt, "M", "m");
                }
                // Matching ignores case, so "AM/PM" and "am/pm" both become "tt"; this mode skips
                // the early IndexOf shortcut in ReplaceUnquoted.
                fmt = ReplaceUnquoted(fmt, "am/pm", "tt", true);
                fmt = ReplaceUnquoted(fmt, "a/p", "t", true);
                // With a 12-hour designator present, hours go back to lowercase 'h'.
                if (fmt.IndexOf('t') > -1) fmt = ReplaceUnquoted(fmt, "H", "h");

                // remove excel conditional formatting
                int at = fmt.IndexOf(';');
                if (at > -1) fmt = fmt.Substring(0, at);
            }
            if (IndexOfAnyUnquoted(lcfmt, _dateChars) > -1)
            {
                // Every m becomes month M, and when a time is also present, M after a colon
                // becomes minutes again. Trace: "m/d/yy h:mm" becomes "m/d/yy H:mm" in the time
                // step, "M/d/yy H:MM" here and "M/d/yy H:mm" after the colon rule.
                fmt = ReplaceUnquoted(fmt, "m", "M");
                fmt = ReplaceUnquoted(fmt, "D", "d");
                fmt = ReplaceUnquoted(fmt, "Y", "y");
                if (IndexOfAnyUnquoted(lcfmt, _timeChars) > -1)
                {
                    fmt = ReplaceUnquoted(fmt, ":MM", ":mm");
                    fmt = ReplaceUnquoted(fmt, ":M", ":m");
                }

                // remove excel conditional formatting
                int at = fmt.IndexOf(';');
                if (at > -1) fmt = fmt.Substring(0, at);
            }

            // convert quotes to dotnet format
            fmt = fmt.Replace("\"", "'");
            return fmt;
        }

        // declared internal for access from C1XLBook (conditional formatting)
        internal static string ReplaceUnquoted(string s, string find, string replace)
        {
            return ReplaceUnquoted(s, find, replace, false);
        }
        /// <summary>
        /// Copies s and replaces each occurrence of find that starts outside single quotes, double
        /// quotes and the character after a backslash. Matched text is consumed without updating
        /// the quote state, so replacements never overlap. Example: replacing "d" with "D" in d "d"
        /// \d gives D "d" \d.
        /// </summary>
        internal static string ReplaceUnquoted(string s, string find, string replace, bool ignoreCase)
        {
            // A case-sensitive call whose text does not occur returns the original string without
            // rebuilding it.
            if (!ignoreCase && s.IndexOf(find) < 0) return s;
            bool singleQuotes;
            bool doubleQuotes;
            bool escaped;
            singleQuotes = doubleQuotes = escaped = false;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                bool quoted = (singleQuotes || doubleQuotes || escaped);
                int l = find.Length;
                if (!quoted && String.Compare(s, i, find, 0, l, ignoreCase) == 0)
                {
                    // Jumps past the match; the loop's i++ supplies the last step.
                    i += l - 1;
                    sb.Append(replace);
                }
                else
                {
                    sb.Append(ch);
                    // An escape protects only the next character: a second backslash clears the
                    // flag, so the character after a double backslash is not protected.
                    escaped = !escaped && (ch == '\\');
                    // Each quote type toggles only outside the other, so an apostrophe inside
                    // double quotes stays literal.
                    if (ch == '\'' && !doubleQuotes) singleQuotes = !singleQuotes;
                    if (ch == '"' && !singleQuotes) doubleQuotes = !doubleQuotes;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the index of the first char from chars that appears outside quotes and escapes,
        /// or -1. Callers pass a lowercased string, so lowercase sets cover both cases.
        /// </summary>
        internal static int IndexOfAnyUnquoted(string s, params char[] chars)
        {
            bool singleQuotes = false;
            bool doubleQuotes = false;
            bool escaped = false;
            int i;
            for (i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                bool quoted = (singleQuotes || doubleQuotes || escaped);
                if (!quoted)
                {
                    foreach (char c in chars)
                    {
                        if (ch == c) return i;
                    }
                }
                escaped = !escaped && (ch == '\\');
                if (ch == '\''    && !doubleQuotes) singleQuotes = !singleQuotes;
                if (ch == '"' && !singleQuotes) doubleQuotes = !doubleQuotes;
            }
            return -1;
        }
        /// <summary>
        /// -1 means the culture has not been read yet; FormatDotNetToXL fills it once and keeps it.
        /// </summary>
        static int _lcid = -1;
        /// <summary>
        /// 'm' and 'h' are in neither set; the converters decide whether 'm' means month or minute
        /// from the presence of a date and from colons.
        /// </summary>
        static char[] _timeChars = new char[] {'s', 'a', ':'};
        static char[] _dateChars = new char[] {'d', 'y', '/'};

        /// <summary>
        /// Matches a bracketed currency tag and captures the text before the first '-': "[$abc-x]"
        /// captures "abc".
        /// </summary>
        static Regex _rxCurrency = new Regex(@"\[\$([^\-\]]+)[^\]]*\]", RegexOptions.Compiled);
        /// <summary>
        /// A single letter followed only by digits, such as "P3".
        /// </summary>
        static Regex _rxCharDigits = new Regex(@"^[A-Za-z][0-9]+$", RegexOptions.Compiled);
        /// <summary>
        /// Any bracketed code, including tags the currency pattern left in place.
        /// </summary>
        static Regex _rxBrackets = new Regex(@"\[[^\]]*\]", RegexOptions.Compiled);
        /// <summary>
        /// A space, question marks, a slash and then digits or question marks at the very end, such
        /// as " ??/16".
        /// </summary>
        static Regex _rxFraction = new Regex(@" \?+/[0-9\?]+$", RegexOptions.Compiled);
        #endregion

        #region Data

        /// <summary>
        /// Owning workbook: UpdateGDI reads its _formats and _fonts tables, and UpdateBiff adds to
        /// them.
        /// </summary>
        private C1XLBook _book;

        /// <summary>
        /// Editable values: UpdateGDI fills them from the packed fields and UpdateBiff packs them
        /// back.
        /// </summary>
        private Font   _font;
        private Color  _foreColor;
        private Color  _backColor;
        private Color  _patternColor;
        private string _format;

        private XLAlignHorzEnum _alignHorz;
        private XLAlignVertEnum _alignVert;
        private bool _wrap;

        /// <summary>
        /// Packed XF fields, written by Save and read by the BiffReader constructor in exactly this
        /// order.
        /// </summary>
        internal short _ifnt;       //  2 byte  index to fFont record
        internal short _ifmt;       //  2 byte  index to fFormat record
        internal short _flocked;    //  2 byte  flags
        internal byte  _alc;        //  1 byte  horizontal and vertical alignment
        internal byte  _rot;        //  1 byte  text rotation clockwise
        /// <summary>
        /// No property here reads or sets _indent; it passes unchanged from the reader or
        /// constructor to Save.
        /// </summary>
        internal byte  _indent;     //  1 byte  use of left blank column,parent alignment
        /// <summary>
        /// The bits are AttributeFlags values; UpdateGDI masks off the two lowest bits.
        /// </summary>
        internal byte  _used;       //  1 byte  attribute flags
        internal int   _icvLeft;    //  4 byte
        internal int   _icvTop;     //  4 byte
        internal short _icvFore;    //  2 byte

        #endregion

        #region C O N S T R U C T I O N

        /// <summary>
        /// Special indices that ColorFromIndex and IndexFromColor map to and from system colors
        /// instead of palette entries.
        /// </summary>
        const int CLR_WINDOWFRAME = 0x40;
        const int CLR_WINDOW      = 0x41;
        const int CLR_WINDOWTEXT  = 0x7fff;
        
        // map Excel color indices to System.Drawing.Colors (stored as 0xBBGGRR)
        static int[] _palette = {
            0x000000, 0xffffff, 0x0000ff, 0x00ff00, 0xff0000, 0x00ffff, 0xff00ff, 0xffff00,
            0x000000, 0xffffff, 0x0000ff, 0x00ff00, 0xff0000, 0x00ffff, 0xff00ff, 0xffff00,
            0x000084, 0x008600, 0x840000, 0x008684, 0x840084, 0x848600, 0xc6c7c6, 0x848684,
            0xff9e9c, 0x63289c, 0xceffff, 0xffffce, 0x630063, 0x8486ff, 0xce6100, 0xffcfce,
            0x840000, 0xff00ff, 0x00ffff, 0xffff00, 0x840084, 0x000084, 0x848600, 0xff0000,
            0xffcf00, 0xffffce, 0xceffce, 0x9cffff, 0xffcf9c, 0xce9eff, 0xff9ece, 0x9ccfff,
            0xff6131, 0xcecf31, 0x00cf9c, 0x00cfff, 0x009eff, 0x0061ff, 0x9c6163, 0x949694,
            0x632800, 0x639e31, 0x002800, 0x002831, 0x01289c, 0x63289c, 0x9c2831, 0x312831,
            0xffffff, 0xffffff, 0x000000, 0xdeedef, 0x000000, 0xffffff, 0x99a8ac, 0xc56a31,
            0x000000, 0xc8d0d4, 0x000000, 0xffffff, 0x000000, 0x000000, 0xffffff, 0x000000,
        };

        /// <summary>
        /// 0x40, 0x41 and 0x7FFF give system colors. Other indices read the palette entry, taking
        /// red from the low byte, green from the middle byte and blue from the high byte, and
        /// indices past the end of the table give black.
        /// </summary>
        internal static Color ColorFromIndex(int index)
        {
            if (index == CLR_WINDOW)      return SystemColors.Window;
            if (index == CLR_WINDOWFRAME) return SystemColors.WindowFrame;
            if (index == CLR_WINDOWTEXT)  return SystemColors.WindowText;
            if (index > _palette.Length-1) return Color.Black;
            int val = _palette[index];
            return Color.FromArgb(val & 0xff, (val & 0xff00) >> 8, (val & 0xff0000) >> 16 );
        }
        /// <summary>
        /// Maps the three system colors to their special indices and any transparent color to the
        /// window index. Other colors get the palette index 0-63 with the smallest squared RGB
        /// distance, ignoring alpha: (10, 20, 30) against (0, 0, 0) scores 100 + 400 + 900 = 1400.
        /// The search stops on an exact match, and a tie keeps the earlier index because only a
        /// strictly smaller distance replaces the best.
        /// </summary>
        internal static short IndexFromColor(Color color)
        {
            if (color == SystemColors.Window) return CLR_WINDOW;
            if (color == SystemColors.WindowFrame) return CLR_WINDOWFRAME;
            if (color == SystemColors.WindowText) return CLR_WINDOWTEXT;
            if (IsTransparent(color)) return CLR_WINDOW; // best we can do

            int index = 0;
            int best = int.MaxValue;
            for (int i = 0, length = CLR_WINDOWFRAME; (i < length && best > 0); i++)
            {
                Color candidate = ColorFromIndex(i);

                // don't want no alpha chan
                int dr = (int)color.R - (int)candidate.R;
                int dg = (int)color.G - (int)candidate.G;
                int db = (int)color.B - (int)candidate.B;

                int d = (dr * dr) + (dg * dg) + (db * db);
                if (d < best)
                {
                    best = d;
                    index = i;
                }
            }
            return (short)index;
        }

        /// <summary>
        /// Throws ArgumentException for a null book. The defaults go through the setters so flags
        /// stay consistent: Locked sets bit 0 of _flocked, a transparent BackColor sets the pattern
        /// to None, and Undefined alignments clear the Align bit.
        /// </summary>
        public XLStyle(C1XLBook book)
        {
            if (book == null)
                throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("Invalid parameter in XLStyle ctor ('book' must be non-null)."));
            _book = book;
            Locked = true;
            BackColor = Color.Transparent;
            ForeColor = Color.Transparent;
            PatternColor = Color.Transparent;
            AlignVert = XLAlignVertEnum.Undefined;
            AlignHorz = XLAlignHorzEnum.Undefined;
        }
        /// <summary>
        /// Reads the XF fields in the order Save writes them, then lets UpdateGDI resolve the font
        /// and format indices against the book's tables.
        /// </summary>
        internal XLStyle(C1XLBook book, BiffReader br)
        {
            _book = book;
            _ifnt = br.ReadInt16();      //  2 byte  index to fFont record
            _ifmt = br.ReadInt16();      //  2 byte  index to fFormat record
            _flocked = br.ReadInt16();      //  2 byte  flags
            _alc = br.ReadByte();        //  1 byte  horizontal and vertical alignment
            _rot = br.ReadByte();        //  1 byte  text rotation clockwise
            _indent = br.ReadByte();        //  1 byte  use of left blank column,parent alignment
            _used = br.ReadByte();        //  1 byte  attribute flags

            _icvLeft = br.ReadInt32();      //  4 byte
            _icvTop = br.ReadInt32();      //  4 byte
            _icvFore = br.ReadInt16();      //  2 byte
            UpdateGDI();
        }
        /// <summary>
        /// Builds a style from raw indices and flags, with the default alignment, no borders and
        /// the default color word, then unpacks it like a read record.
        /// </summary>
        internal XLStyle(C1XLBook book, int ifnt, int ifmt, int flocked, int used)
        {
            _book = book;
            _ifnt = (short)ifnt;         //  2 byte  index to fFont record
            _ifmt = (short)ifmt;         //  2 byte  index to fFormat record
            //0x0001 Locked
            //0x0004 Set for built-in styles
            _flocked = (short)flocked;        //  2 byte  flags
            _alc = 0x20;         //  1 byte  horizontal and vertical alignment
            _rot = 0x00;         //  1 byte  text rotation clockwise
            _indent = 0x00;         //  1 byte  use of left blank column,parent alignment
            _used = (byte)used;         //  1 byte  attribute flags

            _icvLeft = 0x00000000;      //  4 byte  border styles, border colors, diagonal flags
            _icvTop = 0x00000000;      //  4 byte  border colors, diagonal border, pattern
            _icvFore = 0x20C0;      //  2 byte  background and pattern color indices
            UpdateGDI();
        }
        internal bool IsBuiltIn
        {
            get
            {
                return ((_flocked & 0x04) != 0);
            }
        }
        /// <summary>
        /// Sets or clears the given bits of _used without touching the others.
        /// </summary>
        internal void SetAttribute(AttributeFlags att, bool value)
        {
            if (value)
                _used |= (byte) att;
            else _used &= (byte) ~att;
        }
        internal bool IsDefined(AttributeFlags att)
        {
            return ((_used & (byte) att) != 0);
        }
        /// <summary>
        /// Writes one XF record from the packed fields only. Font, format, alignment and colors
        /// changed through properties appear in it only after UpdateBiff has run.
        /// </summary>
        internal void Save(BiffWriter bw)
        {
            bw.Open(BiffCode.XF);
            bw.Write(_ifnt);         //  2 byte  index to fFont record
            bw.Write(_ifmt);         //  2 byte  index to fFormat record
            bw.Write(_flocked);      //  2 byte  flags
            bw.Write(_alc);          //  1 byte  horizontal and vertical alignment
            bw.Write(_rot);          //  1 byte  text rotation clockwise
            bw.Write(_indent);       //  1 byte  use of left blank column,parent alignment
            bw.Write(_used);         //  1 byte  attribute flags
            bw.Write(_icvLeft);      //  4 byte
            bw.Write(_icvTop);       //  4 byte
            bw.Write(_icvFore);      //  2 byte
            bw.Close();
        }
        /// <summary>
        /// Unpacks background and pattern colors from _icvFore, alignment and wrap from _alc, the
        /// font and its color from the book's font entry, and the format string from the format
        /// table. It then normalizes _used and resets each group whose bit is clear, so a record
        /// that defines no font reports Font as null.
        /// </summary>
        private void UpdateGDI()
        {
            _backColor = ColorFromIndex(_icvFore & 0x7F);
            _patternColor = ColorFromIndex((_icvFore >> 7) & 0x7F);

            _alignHorz = (XLAlignHorzEnum)(_alc & 0x7);
            _alignVert = (XLAlignVertEnum)((_alc >> 4) & 0x3);
            _wrap = ((_alc & 0x08) != 0);

            // FONT
            XLFont xlfnt = _book._fonts[_ifnt] as XLFont;
            // A missing entry, or one that is not an XLFont, leaves the font fields unchanged.
            if (xlfnt != null)
            {
                _font = xlfnt.Font;
                _foreColor = ColorFromIndex(xlfnt.ColorIndex);
            }

            // FORMAT
            _format = _book._formats[_ifmt] as string;

            // correct and cleanup runtime flags
            if (IsBuiltIn)
                _used = (byte)~_used;
            // Built-in records have their attribute bits inverted before the mask 0xFC drops bits
            // 0-1: a built-in _used of 0x04 becomes 0xFB and then 0xF8.
            _used &= (byte)AttributeFlags.All;
            // The colors are cleared through the properties, so the BackColor setter also sets the
            // pattern to None.
            if (!IsDefined(AttributeFlags.Background)
                || BackPattern == XLPatternEnum.None)
            {
                BackColor = Color.Transparent;
                PatternColor = Color.Transparent;
            }
            if (!IsDefined(AttributeFlags.Font))
            {
                Font = null;
                ForeColor = Color.Transparent;
            }
            if (!IsDefined(AttributeFlags.Align))
            {
                // Setting Undefined also clears the Align bit again through the setters.
                AlignHorz = XLAlignHorzEnum.Undefined;
                AlignVert = XLAlignVertEnum.Undefined;
            }
        }
        static bool IsTransparent(Color clr)
        {
            // Only alpha is checked, so any fully transparent color counts, whatever its RGB.
            return (clr.A == 0);
        }

        /// <summary>
        /// Compares the editable values and the packed border, diagonal and pattern fields; fonts
        /// match when both are null or Equals holds. Border and diagonal colors are compared as
        /// palette colors, so two colors that round to the same index are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            XLStyle other = obj as XLStyle;
            if (other == null) return false;
            if (other.Font == null && Font != null) return false;
            if (other.Font != null && Font == null) return false;
            if (other.Font != null && !other.Font.Equals(Font)) return false;
            if (other.ForeColor != ForeColor) return false;
            if (other.BackColor != BackColor) return false;
            if (other.Format != Format) return false;
            if (other.AlignHorz != AlignHorz) return false;
            if (other.AlignVert != AlignVert) return false;
            if (other.WordWrap != WordWrap) return false;
            if (other.Rotation != Rotation) return false;
            if (other.BorderLeft != BorderLeft) return false;
            if (other.BorderTop != BorderTop) return false;
            if (other.BorderRight != BorderRight) return false;
            if (other.BorderBottom != BorderBottom) return false;
            if (other.BorderColorLeft != BorderColorLeft) return false;
            if (other.BorderColorTop != BorderColorTop) return false;
            if (other.BorderColorRight != BorderColorRight) return false;
            if (other.BorderColorBottom != BorderColorBottom) return false;
            if (other.Diagonal != Diagonal) return false;
            if (other.DiagonalStyle != DiagonalStyle) return false;
            if (other.DiagonalColor != DiagonalColor) return false;
            if (other.BackPattern != BackPattern) return false;
            if (other.PatternColor != PatternColor) return false;
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }

    /// <summary>
    /// Bits of the _used byte. All is the OR of the six defined bits, 0x04 | 0x08 | 0x10 | 0x20 |
    /// 0x40 | 0x80 = 0xFC, so bits 0-1 are never treated as attributes.
    /// </summary>
    [Flags]
    internal enum AttributeFlags : byte
    {
        Format = 0x04,
        Font = 0x08,
        Align = 0x10,
        Border = 0x20,
        Background = 0x40,
        Protection = 0x80,
        None = 0x00,
        All = 0xFC
    }
}
