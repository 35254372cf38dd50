// The shop scene's builder: the camera and the shop's script, its fields filled by name, and the
// offers' buttons bound to their Kup methods (SklepProg greys them out).
using UnityEngine;

public static partial class Host
{
	[Scene("sklep")]
	static void Sklep()
	{
		PlaceCamera(typeof(proporcjeEkranu));
		Buttons["Kup1000eggz"] = "eggz1000Btn";
		Buttons["Kup5000eggz"] = "eggz5000Btn";
		Buttons["Kup10000eggz"] = "eggz10000Btn";
		Buttons["Kup6elixirs"] = "elix6Btn";
		Buttons["Kup10waves"] = "skip10Btn";
		Buttons["OtworzOnline"] = "unlockOnlineBtn";
		Place("SklepProg", typeof(SklepProg));
	}
}
