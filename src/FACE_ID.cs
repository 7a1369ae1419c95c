/*
 * Gives names to a set of integer icon identifiers. The values are neither sequential nor sorted,
 * so casting a member to int yields the exact number listed. None is 0, so it is the default value
 * of an uninitialized FACE_ID field.
 */
namespace Dalnovia
{
	public enum FACE_ID
	{
		Tick					= 1087,
		Cross					= 1088,
		Question				= 1089,
		Flag					= 1090,
		/// <summary>
		/// The member name is spelled this way in the code, and callers must use that spelling.
		/// </summary>
		Exclaimation			= 1074,
		Smiley				= 59,
		ClockFace				= 126,
		UnhappyFace			= 276,
		None					= 0,
		Play					= 156,
		Pause				= 189,
		Binocular				= 46,
		Back					= 128,
		Forward				= 129,

		/// <summary>
		/// Return through Left take the consecutive values 37 to 41.
		/// </summary>
		Return				= 37,
		Up					= 38,
		Right					= 39,
		Down					= 40,
		Left					= 41,

		/// <summary>
		/// Disabled has one of the largest values and sits in a group of its own.
		/// </summary>
		Disabled				= 4356,

		Lightning				= 346,
		BulbOff				= 342,
		BulbOn				= 343,
		BulbRed				= 352,

		Heart					= 481,
		Diamond				= 482,
		Spade				= 483,
		Club					= 484,

		Information			= 487,
		Key					= 505,
		Lock					= 225,

		PhoneSet				= 568,
		PhoneQuestion			= 815,

		Bell					= 273,
		RingBell				= 608,

		PushPin				= 279,
		HammerNail			= 611,

		Omega				= 308,
		Cube					= 339,
		Camera				= 280,
		CamCorder			= 281,
		Calculator			= 283,

		DotLine				= 617,
		HandShake			= 609,

		Globe				= 610,
		AroundGlobe			= 688,
		OnePerson			= 607,
		TwoPeople			= 2131,
		TwoPeopleGlobe		= 2126,
		Conference			= 3200,

		Help					= 984,
		Home				= 1016,
		Screen				= 69,
		OffHook				= 3737,
		Stop					= 330,

		LetterA				= 80,
		LetterI				= 88,
		LetterP				= 95,
		LetterK				= 90,

		Park					= 7974,
		Picture				= 508,
		Cassette				= 181,
		ThreeGears			= 2144,

		ColorfulCircle		= 1763,
		GlobeToy				= 1741,
		StarGlass			= 1820,

		RunningPerson		= 2151,

		Balance				= 2152,
		DiningTable			= 2153,
		HouseWindow			= 2154,

		OneFullPaper			= 175,
		TwoPaper				= 19,
		ThreePaper			= 461,
	} // enum FACE_ID


} // namespace Dalnovia
