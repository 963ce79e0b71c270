// Stand-in for Unity's Renderer and Material: nothing is drawn, but the flags and colours are kept.
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_enabled = true;
		[SerializeField] Material m_material;
		[System.NonSerialized] bool m_instanced;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		/// <summary>The renderer's own copy of its material, made on first use as in Unity.</summary>
		public Material material
		{
			get
			{
				if (!m_instanced)
				{
					m_material = new Material { name = name, color = m_material != null ? m_material.color : Color.white };
					m_instanced = true;
				}
				return m_material;
			}
			set
			{
				m_material = value;
				m_instanced = true;
			}
		}
	}
}
