/*
 * Names the three colour states an element can be drawn in.
 */
using System.Drawing.Drawing2D;
using TELRAVIO.GARDATIA;

namespace TELRAVIO.Data.Dxf {
	public enum DrawColor {
		Normal,
		BackImage,
		Selected,
	}
}
