/*
 * Keeps game state in public fields so that XmlSerializer can write it to, and read it from, a
 * single XML document.
 */
using System.Xml.Serialization;

/// <summary>
/// XmlSerializer expects this root element name instead of the class name, so changing it makes
/// documents written under the old name fail to read.
/// </summary>
[XmlRoot("MonsterCollection")]
public class GameSave {
	
	public int doswiadczenie;
	public int punktyWNieskonczonym;
	public int doswiadczenieOnline;
	public int poziom;
	
	public string imieOnline;
	public string nazwaPokoju;
	
	public int kraj;
	
	public bool soundOn;
	public bool musicOn;
	public bool skrzynia2pokazana;
	public bool skrzynia3pokazana;
	public bool skrzynia4pokazana;
	public bool skrzynia5pokazana;
	public bool skrzynia6pokazana;
	public bool skrzynia7pokazana;
	public bool skrzynia8pokazana;
	public int przegranePoKolei;
	
	public int zastrzykiIlosc;
	
	public int chiggenzUbitych;
	public int deadboomzUbitych;
	public int spitterUbitych;
	public int vomitterUbitych;
	public int boomspitUbitych;
	public int infectoidUbitych;
	public int bombaUbitych;
	public int deadmamazUbitych;
	
	public int fejsBylPoziom;
	public bool bezReklam;
	public bool widok2;
	public bool otwarteOnline;
	
	/// <summary>
	/// A new instance starts with 102 entries, all false, so valid indices run from 0 to 101.
	/// </summary>
	public bool[] poziomGrany = new bool[102];
}
