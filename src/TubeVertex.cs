using UnityEngine;

/// <summary>
/// Структура вершин для тюбов
/// </summary>
public class TubeVertex 
{
    // позиция
    public Vector3 point = Vector3.zero;	
	// радиус
    public float radius = 1f;	
	// цвет
    public Color color = Color.white;	
	
	/// <summary>
	/// Sets every field, so the defaults above are always overwritten here.
	/// </summary>
	public TubeVertex(Vector3 pt, float r, Color c)
	{
		point = pt;
		radius = r;
		color = c;
	}
}
