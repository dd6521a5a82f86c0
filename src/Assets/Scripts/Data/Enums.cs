/*
 * Declares the game's shared enums: appliances and their states, per-character part and animation
 * lists, costumes, levels, world regions, easing and custom-animation settings, tile anchoring and
 * depth, and trigger events. Several enums set a first member to -1 so that the next member takes
 * the value 0.
 */
using UnityEngine;

public enum Appliance
{
	Bulb,
	Fridge,
	HairDryer,
	Iron,
	Kettle,
	Microwave,
	Oven,
	Phone,
	Television,
	Toaster,
	WashingMachine
}
public enum ApplianceState
{
	Idle,
	Move,
	Special,
	Die
}
public enum BulbAnimation
{
	None = -1
}
/// <summary>
/// Each part enum gives the whole character -1, so Body is 0 and the real parts are numbered 0
/// upward.
/// </summary>
public enum BulbPart
{
	Bulb = -1,
	Body,
	Eyes,
	Mouth
}
/// <summary>
/// None is -1, so Belgium through USA take 0 to 17 and Count is 18, the number of real costumes.
/// </summary>
public enum Costume
{
	None = -1,
	Belgium,
	Brazil,
	China,
	Russia,
	Finland,
	France,
	Germany,
	Japan,
	Holland,
	SouthAfrica,
	SouthKorea,
	Spain,
	Sweden,
	Switzerland,
	Taiwan,
	UK,
	Ukraine,
	USA,
	/// <summary>
	/// Count gives the number of costumes only because None sits at -1 and adds nothing.
	/// </summary>
	Count
}
public enum CustomAnimType
{
	None,
	Fade,
	FlashImages,
	Flicker,
	Move,
	Oscilate,
	Rotate,
	Scale,
	FlickerOther
}
public enum Direction
{
	None,
	Up,
	Down,
	Left,
	Right,
	UpLeft,
	UpRight,
	DownLeft,
	DownRight
}
public enum EasingDirection
{
	None,
	In,
	Out,
	InOut
}
public enum EasingType
{
	None,
	Lerp,
	Quadratic,
	Cubic,
	Quartic,
	Quintic,
	Sinusoidal,
	Exponentional,
	Circular,
	Bounce,
	Elastic
}
public enum ForceDepth
{
	None,
	Front,
	Back,
	InFrontOfCharacter
}
/// <summary>
/// Each animation enum except RichieAnimation has only None = -1.
/// </summary>
public enum FridgeAnimation
{
	None = -1
}
public enum FridgePart
{
	Fridge = -1,
	Body,
	EyeLeft,
	EyeRight,
	FootLeft,
	FootRight,
	Mouth
}
public enum HairDryerAnimation
{
	None = -1
}
public enum HairDryerPart
{
	HairDryer = -1,
	Body,
	EyeLeft,
	EyeRight,
	Nozzle
}
public enum IronAnimation
{
	None = -1
}
public enum IronPart
{
	Iron = -1,
	Body,
	EyeLeft,
	EyeRight,
	Mouth
}
public enum KettleAnimation
{
	None = -1
}
/// <summary>
/// FootRight comes after Nozzle, so its value is 6, not the slot next to FootLeft; stored numbers
/// depend on this order.
/// </summary>
public enum KettlePart
{
	Kettle = -1,
	Body,
	EyeLeft,
	EyeRight,
	FootLeft,
	Mouth,
	Nozzle,
	FootRight
}
public enum LaptopAnimation
{
	None = -1
}
public enum LaptopPart
{
	None
}
public enum Level
{
	Belgium,
	Brazil,
	China,
	Czech,
	Finland,
	France,
	Germany,
	Japan,
	Netherlands,
	SouthAfrica,
	SouthKorea,
	Spain,
	Sweden,
	Switzerland,
	Taiwan,
	UK,
	Ukraine,
	USA,
	/// <summary>
	/// FinalLevelComplete takes 18, one past the last playable level, USA at 17.
	/// </summary>
	FinalLevelComplete
}
public enum LoopType
{
	Once,
	Reset,
	Bounce,
	ResetIgnore,
	BounceIgnore
}
public enum MicrowaveAnimation
{
	None = -1
}
public enum MicrowavePart
{
	Microwave = -1,
	Body,
	EyeLeft,
	EyeRight,
	FootLeft,
	FootRight,
	Mouth
}
public enum OrbColour
{
	None,
	Blue,
	Green
}
public enum OvenAnimation
{
	None = -1
}
public enum OvenPart
{
	Oven = -1,
	Body,
	EyeLeft,
	EyeRight,
	Mouth
}
public enum PhoneAnimation
{
	None = -1
}
public enum PhonePart
{
	Phone = -1,
	Body,
	EyeLeft,
	EyeRight,
	Mouth
}
public enum PigeonAnimation
{
	None = -1
}
public enum PigeonPart
{
	Pigeon = -1,
	Body,
	WingBack,
	WingFront
}
/// <summary>
/// HalfTile is an alias with the same value, 0, as TileWidth, so the two cannot be told apart once
/// stored, and ScreenWidth is 1.
/// </summary>
public enum ResetPoint
{
	TileWidth,
	HalfTile = TileWidth,
	ScreenWidth
}
public enum RichieAnimation
{
	None = -1,
	Walk,
	Run,
	Jump,
	Fall,
	RunSwapDirection,
	Idle,
	JumpFlip,
	TipHat,
	Land,
	GetHurt
}
public enum RichiePart
{
	Richie = -1,
	Body,
	Head,
	Balls,
	Eyes,
	Hat,
	Mouth,
	LeftFoot,
	LeftHand,
	RightFoot,
	RightHand,
	Shirt
}
public enum TelevisionAnimation
{
	None = -1
}
public enum TelevisionPart
{
	Television = -1,
	Body,
	AntennaLeft,
	AntennaRight,
	EyeLeft,
	EyeRight,
	Mouth
}
public enum TileAnchor
{
	LowerLeft,
	LowerCenter,
	LowerRight,
	MiddleLeft,
	MiddleCenter,
	MiddleRight,
	UpperLeft,
	UpperCenter,
	UpperRight,
	/// <summary>
	/// Custom is handled only by TileMapTile.CalculateTextureAnchor, where it uses a percentage of
	/// the texture size; for cell anchors it falls to the zero default.
	/// </summary>
	Custom
}
public enum ToasterAnimation
{
	None = -1
}
public enum ToasterPart
{
	Toaster = -1,
	Body,
	EyeLeft,
	EyeRight,
	FootLeft,
	FootRight,
	Knob,
	Mouth,
	ToastBack,
	ToastFront
}
public enum TriggerEvent
{
	None,
	Start,
	Stop,
	Reset,
	Pause,
	Resume,
	OnEnable,
	OnDisable,
	Update,
	FixedUpdate,
	OnLoop,
	OnComplete
}
public enum WashingMachineAnimation
{
	None = -1
}
public enum WashingMachinePart
{
	WashingMachine = -1,
	Body,
	Door,
	EyeLeft,
	EyeRight,
	Mouth,
	Plug
}
public enum WorldLocation
{
	None,
	Europe,
	NorthAmerica,
	SouthAmerica,
	Africa,
	Asia,
	/// <summary>
	/// Here None is 0 and counted, so Count is 6, one more than the five regions.
	/// </summary>
	Count
}
