using System.Xml.Serialization;

/// <summary>
/// Основной класс уровня
/// </summary>
[XmlTypeAttribute("Level")]
public class Level
{    
    // массив волн
    [System.Xml.Serialization.XmlElementAttribute("Waves")]
    public Wave[] waves;    
}

/// <summary>
/// Класс волны
/// </summary>
[XmlTypeAttribute("Wave")]
public class Wave
{
    // направление
    [System.Xml.Serialization.XmlElementAttribute("WaveDirection")]
    public int direction;
    // массив из пачек зомби
    [System.Xml.Serialization.XmlElementAttribute("Packs")]
    public Pack[] packs;
    // задержка перед спаном
    [System.Xml.Serialization.XmlElementAttribute("WaveDelay")]
    public float delay;
}

/// <summary>
/// Класс пачек зомби
/// </summary>
[XmlTypeAttribute("Pack")]
public class Pack
{
    // направление
    [XmlElementAttribute("PackDirection")]
    public int direction;
    // задержка перед спаном
    [XmlElementAttribute("PackDelay")]
    public float delay;
    // тип
    [XmlElementAttribute("PackType")]
    public int type;
    // количество
    [XmlElementAttribute("PackQuantity")]
    public int quantity;
}
