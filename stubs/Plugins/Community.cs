// Stand-ins for community scripts: PlayerPrefsX (bools kept in PlayerPrefs), TubeRenderer (keeps the
// tube's points; nothing is drawn) and HiResScreenShots (writes a blank screen-sized image file).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetBool(string name, bool value) { PlayerPrefs.SetInt(name, value ? 1 : 0); }

	public static bool GetBool(string name, bool defaultValue)
	{
		return PlayerPrefs.HasKey(name) ? PlayerPrefs.GetInt(name) == 1 : defaultValue;
	}
}

public class TubeRenderer : MonoBehaviour
{
	public List<Vector3> points = new List<Vector3>();
	public float radius;
	public Color color;

	public void SetPoints(List<Vector3> newPoints, float newRadius, Color newColor)
	{
		points = new List<Vector3>(newPoints);
		radius = newRadius;
		color = newColor;
	}
}

public class HiResScreenShots : MonoBehaviour
{
	public static HiResScreenShots runtime;

	void Awake()
	{
		runtime = this;
	}

	/// <summary>Writes a blank (white) one-bit bitmap the size of the screen.</summary>
	public void TakeHiResShot()
	{
		// Unlike the community script, this stub captures nothing from a camera. Each one-bit row
		// is padded to a multiple of 4 bytes, so a screen 100 pixels wide gives 16 bytes per row.
		int width = Screen.width, height = Screen.height;
		int row = ((width + 31) / 32) * 4;
		int size = 62 + row * height;
		byte[] bmp = new byte[size];
		bmp[0] = (byte)'B';
		bmp[1] = (byte)'M';
		BitConverter.GetBytes(size).CopyTo(bmp, 2);
		BitConverter.GetBytes(62).CopyTo(bmp, 10);
		BitConverter.GetBytes(40).CopyTo(bmp, 14);
		BitConverter.GetBytes(width).CopyTo(bmp, 18);
		BitConverter.GetBytes(height).CopyTo(bmp, 22);
		BitConverter.GetBytes((short)1).CopyTo(bmp, 26);
		BitConverter.GetBytes((short)1).CopyTo(bmp, 28);
		BitConverter.GetBytes(row * height).CopyTo(bmp, 34);
		bmp[54] = bmp[55] = bmp[56] = 255;
		Directory.CreateDirectory(Application.persistentDataPath);
		string path = Path.Combine(Application.persistentDataPath,
			string.Format("screen_{0}x{1}_{2:yyyy-MM-dd_HH-mm-ss-fff}.bmp", width, height, DateTime.Now));
		File.WriteAllBytes(path, bmp);
		Debug.Log("Screenshot: " + path);
	}
}
