/*
 * Gathers the literal string keys that Cocoa text attributes use, as constants usable in an
 * attributed-string attribute dictionary. Each value must match the text system's key exactly,
 * including case, or the attribute is not recognised. Several constant names differ from their
 * keys, so look up a key by the constant, not by guessing its text.
 */
namespace DorbeVex.Client.Mac.Misc
{
	public static class NSAttributedStringAttributes
	{
		public const string AttachmentAttributeName = "NSAttachment";
		public const string BackgroundColorAttributeName = "NSBackgroundColor";
		public const string BaselineOffsetAttributeName = "NSBaselineOffset";
		public const string CharacterShapeAttributeName = "NSCharacterShape";
		public const string CursorAttributeName = "NSCursor";
		public const string ExpansionAttributeName = "NSExpansion";
		public const string FontAttributeName = "NSFont";
		/// <summary>
		/// The foreground colour key is "NSColor", not a name built from the constant.
		/// </summary>
		public const string ForegroundColorAttributeName = "NSColor";
		public const string GlyphInfoAttributeName = "NSGlyphInfo";
		public const string KernAttributeName = "NSKern";
		public const string LigatureAttributeName = "NSLigature";
		public const string LinkAttributeName = "NSLink";
		public const string MarkedClauseSegmentAttributeName = "NSMarkedClauseSegment";
		public const string ObliquenessAttributeName = "NSObliqueness";
		public const string ParagraphStyleAttributeName = "NSParagraphStyle";
		public const string ShadowAttributeName = "NSShadow";
		public const string SpellingStateAttributeName = "NSSpellingState";
		public const string StrikethroughColorAttributeName = "NSStrikethroughColor";
		/// <summary>
		/// The strikethrough and underline style keys drop the word Style from the constant name.
		/// </summary>
		public const string StrikethroughStyleAttributeName = "NSStrikethrough";
		public const string StrokeColorAttributeName = "NSStrokeColor";
		public const string StrokeWidthAttributeName = "NSStrokeWidth";
		public const string SuperscriptAttributeName = "NSSuperScript";
		public const string TextAlternativesAttributeName = "NSTextAlternatives";
		public const string ToolTipAttributeName = "NSToolTip";
		public const string UnderlineColorAttributeName = "NSUnderlineColor";
		public const string UnderlineStyleAttributeName = "NSUnderline";
		/// <summary>
		/// This key carries a Core Text name, unlike the NS-prefixed keys around it.
		/// </summary>
		public const string VerticalGlyphFormAttributeName = "CTVerticalForms";
		public const string WritingDirectionAttributeName = "NSWritingDirection";
	}
}
