// Stand-in for the macOS host (Xamarin.Mac): AppKit's enumerations, with AppKit's values.
using System;

namespace AppKit
{
	public enum NSCellStateValue : long { Mixed = -1, Off = 0, On = 1 }
	public enum NSAlertStyle : ulong { Warning = 0, Informational = 1, Critical = 2 }
	public enum NSAlertButtonReturn : long { First = 1000, Second = 1001, Third = 1002 }
	public enum NSAlertType { ErrorReturn = -2, OtherReturn = -1, AlternateReturn = 0, DefaultReturn = 1 }
	public enum NSModalResponse : long { OK = 1, Cancel = 0, Stop = -1000, Abort = -1001, Continue = -1002 }
	public enum NSRunResponse : long { Stopped = -1000, Aborted = -1001, Continues = -1002 }
	public enum NSPanelButtonType : long { Cancel = 0, Ok = 1 }
	public enum NSFileHandlingPanel { Cancel = 0, Ok = 1 }
	public enum NSApplicationTerminateReply : ulong { Cancel = 0, Now = 1, Later = 2 }
	public enum NSApplicationActivationPolicy : long { Regular = 0, Accessory = 1, Prohibited = 2 }
	public enum NSRequestUserAttentionType : ulong { CriticalRequest = 0, InformationalRequest = 10 }
	public enum NSWindowOrderingMode : long { Below = -1, Out = 0, Above = 1 }
	public enum NSBackingStore : ulong { Retained = 0, Nonretained = 1, Buffered = 2 }
	public enum NSWindowButton : ulong { CloseButton, MiniaturizeButton, ZoomButton, ToolbarButton, DocumentIconButton, DocumentVersionsButton = 6, FullScreenButton }
	public enum NSWindowLevel : long { Normal = 0, Dock = 20, Floating = 3, MainMenu = 24, ModalPanel = 8, PopUpMenu = 101, ScreenSaver = 1000, Status = 25, Submenu = 3, TornOffMenu = 3 }
	[Flags] public enum NSWindowStyle : ulong { Borderless = 0, Titled = 1, Closable = 2, Miniaturizable = 4, Resizable = 8, Utility = 16, DocModal = 64, NonactivatingPanel = 128, TexturedBackground = 256, UnifiedTitleAndToolbar = 4096, Hud = 8192, FullScreenWindow = 16384, FullSizeContentView = 32768 }
	[Flags] public enum NSWindowCollectionBehavior : ulong { Default = 0, CanJoinAllSpaces = 1, MoveToActiveSpace = 2, Managed = 4, Transient = 8, Stationary = 16, ParticipatesInCycle = 32, IgnoresCycle = 64, FullScreenPrimary = 128, FullScreenAuxiliary = 256 }
	[Flags] public enum NSViewResizingMask : ulong { NotSizable = 0, MinXMargin = 1, WidthSizable = 2, MaxXMargin = 4, MinYMargin = 8, HeightSizable = 16, MaxYMargin = 32 }
	public enum NSLineBreakMode : ulong { ByWordWrapping = 0, CharWrapping, Clipping, TruncatingHead, TruncatingTail, TruncatingMiddle }
	public enum NSTextAlignment : ulong { Left = 0, Right = 1, Center = 2, Justified = 3, Natural = 4 }
	public enum NSWritingDirection : long { Natural = -1, LeftToRight = 0, RightToLeft = 1 }
	public enum NSControlSize : ulong { Regular = 0, Small = 1, Mini = 2, Large = 3 }
	public enum NSCompositingOperation : ulong { Clear, Copy, SourceOver, SourceIn, SourceOut, SourceAtop, DestinationOver, DestinationIn, DestinationOut, DestinationAtop, Xor, PlusDarker, Highlight, PlusLighter }
	public enum NSButtonType : ulong { MomentaryLightButton = 0, PushOnPushOff = 1, Toggle = 2, Switch = 3, Radio = 4, MomentaryChange = 5, OnOff = 6, MomentaryPushIn = 7, Accelerator = 8, MultiLevelAccelerator = 9 }
	public enum NSBezelStyle : ulong { Rounded = 1, RegularSquare = 2, ThickSquare = 3, ThickerSquare = 4, Disclosure = 5, ShadowlessSquare = 6, Circular = 7, TexturedSquare = 8, HelpButton = 9, SmallSquare = 10, TexturedRounded = 11, RoundRect = 12, Recessed = 13, RoundedDisclosure = 14, Inline = 15 }
	public enum NSTextFieldBezelStyle : ulong { Square = 0, Rounded = 1 }
	public enum NSProgressIndicatorStyle : ulong { Bar = 0, Spinning = 1 }
	public enum NSProgressIndicatorThickness : ulong { Small = 10, Regular = 14, Aqua = 12, Large = 18 }
	public enum NSSegmentSwitchTracking : ulong { SelectOne = 0, SelectAny = 1, Momentary = 2, MomentaryAccelerator = 3 }
	public enum NSSegmentStyle : long { Automatic = 0, Rounded = 1, TexturedRounded = 2, RoundRect = 3, TexturedSquare = 4, Capsule = 5, SmallSquare = 6, Separated = 8 }
	[Flags] public enum NSDatePickerElementFlags : ulong { HourMinute = 0x000c, HourMinuteSecond = 0x000e, TimeZone = 0x0010, YearMonthDate = 0x00c0, YearMonthDateDay = 0x00e0, Era = 0x0100 }
	public enum NSDatePickerStyle : ulong { TextFieldAndStepper = 0, ClockAndCalendar = 1, TextField = 2 }
	public enum NSDatePickerMode : ulong { Single = 0, Range = 1 }
	public enum NSTabViewType : ulong { TopTabsBezelBorder = 0, LeftTabsBezelBorder, BottomTabsBezelBorder, RightTabsBezelBorder, NoTabsBezelBorder, NoTabsLineBorder, NoTabsNoBorder }
	public enum NSTabState : ulong { Selected = 0, Background = 1, Pressed = 2 }
	public enum NSBoxType : ulong { Primary = 0, Secondary = 1, Separator = 2, OldStyle = 3, Custom = 4 }
	public enum NSTitlePosition : ulong { NoTitle = 0, AboveTop, AtTop, BelowTop, AboveBottom, AtBottom, BelowBottom }
	public enum NSBorderType : ulong { NoBorder = 0, LineBorder, BezelBorder, GrooveBorder }
	public enum NSMatrixMode : ulong { Radio = 0, Highlight, List, Track }
	public enum NSImageScaling : ulong { ProportionallyDown = 0, AxesIndependently, None, ProportionallyUpOrDown }
	public enum NSImageAlignment : ulong { Center = 0, Top, TopLeft, TopRight, Left, Bottom, BottomLeft, BottomRight, Right }
	public enum NSImageFrameStyle : ulong { None = 0, Photo, GrayBezel, Groove, Button }
	public enum NSCellImagePosition : ulong { NoImage = 0, ImageOnly, ImageLeft, ImageRight, ImageBelow, ImageAbove, ImageOverlaps, ImageLeading, ImageTrailing }
	public enum NSFocusRingType : ulong { Default = 0, None = 1, Exterior = 2 }
	public enum NSToolbarDisplayMode : ulong { Default, IconAndLabel, Icon, Label }
	public enum NSToolbarSizeMode : ulong { Default, Regular, Small }
	public enum NSPopoverBehavior : long { ApplicationDefined = 0, Transient = 1, Semitransient = 2 }
	public enum NSRectEdge : ulong { MinXEdge = 0, MinYEdge = 1, MaxXEdge = 2, MaxYEdge = 3 }
	public enum NSTableViewSelectionHighlightStyle : long { None = -1, Regular = 0, SourceList = 1 }
	public enum NSTableViewColumnAutoresizingStyle : ulong { None = 0, Uniform, Sequential, ReverseSequential, LastColumnOnly, FirstColumnOnly }
	[Flags] public enum NSTableViewGridStyle : ulong { None = 0, SolidVerticalLine = 1, SolidHorizontalLine = 2, DashedHorizontalGridLine = 8 }
	public enum NSTableViewRowSizeStyle : long { Default = -1, Custom = 0, Small, Medium, Large }
	[Flags] public enum NSTableColumnResizing : ulong { None = 0, Autoresizing = 1, UserResizingMask = 2 }
	public enum NSBrowserColumnResizingType : ulong { None = 0, Auto = 1, User = 2 }
	public enum NSBrowserDropOperation : ulong { On, Above }
	public enum NSEventType : ulong { LeftMouseDown = 1, LeftMouseUp = 2, RightMouseDown = 3, RightMouseUp = 4, MouseMoved = 5, LeftMouseDragged = 6, RightMouseDragged = 7, MouseEntered = 8, MouseExited = 9, KeyDown = 10, KeyUp = 11, FlagsChanged = 12, AppKitDefined = 13, SystemDefined = 14, ApplicationDefined = 15, Periodic = 16, CursorUpdate = 17, ScrollWheel = 22 }
	[Flags] public enum NSEventModifierMask : ulong { AlphaShiftKeyMask = 65536, ShiftKeyMask = 131072, ControlKeyMask = 262144, AlternateKeyMask = 524288, CommandKeyMask = 1048576, NumericPadKeyMask = 2097152, HelpKeyMask = 4194304, FunctionKeyMask = 8388608, DeviceIndependentModifierFlagsMask = 4294901760 }
	[Flags] public enum NSTrackingAreaOptions : ulong { MouseEnteredAndExited = 1, MouseMoved = 2, CursorUpdate = 4, ActiveWhenFirstResponder = 16, ActiveInKeyWindow = 32, ActiveInActiveApp = 64, ActiveAlways = 128, AssumeInside = 256, InVisibleRect = 512, EnabledDuringMouseDrag = 1024 }
	public enum NSUnderlineStyle : long { None = 0, Single = 1, Thick = 2, Double = 9 }
	public enum NSFontTraitMask : ulong { Italic = 1, Bold = 2, Unbold = 4, NonStandardCharacterSet = 8, Narrow = 16, Expanded = 32, Condensed = 64, SmallCaps = 128, Poster = 256, Compressed = 512, FixedPitch = 1024, Unitalic = 16777216 }
	public enum NSUserInterfaceLayoutDirection : long { LeftToRight = 0, RightToLeft = 1 }
	public enum NSTextFieldBezel { Square = 0, Rounded = 1 }
	public enum NSScrollElasticity : long { Automatic = 0, None, Allowed }
	public enum NSSelectionDirection : ulong { Direct = 0, Next, Previous }
}
