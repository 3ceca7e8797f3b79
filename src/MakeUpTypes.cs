/// <summary>
/// How a make-up zone shows a chosen component: painted with the tool, set at once, or painted in full when applied.
/// </summary>
public enum MakeUpZoneType
{
	TEXTURE_PAINTER,
	TEXTURE_SETTER,
	TEXTURE_PAINTER_WITH_PAINT_WHEN_APPLY
}

// Editor setting of MakeUpZoneTool; no value is read in code.
public enum TextureSettersDropMode
{
}

// Main make-up tool; each name other than NONE is the id of the tool's prefab group in the scene setup.
public enum BodyPaintToolType
{
	NONE,
	LIPSTICK,
	BRUSH
}

// How a brush stroke mixes the coloured source into the painted texture.
public enum PaintingMode
{
	ACCUMULATIVE_SMOOTH,
	ACCUMULATIVE_SOLID,
	REPLACE_SOLID
}

// Which kind of stroke counts towards a painter's completion ratio.
public enum PaintingCkeckMode
{
	NONE,
	PAINT,
	ERASE
}

// A point painter paints or erases. PAITER is the spelling PointPainter uses for the same value.
public enum PointPainterType
{
	PAINTER,
	PAITER = PAINTER,
	ERASER
}
