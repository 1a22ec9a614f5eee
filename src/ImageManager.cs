using System.IO;
using UnityEngine;

/// <summary>
/// Keeps textures on disk: a file holds the texture's width, height, format and pixel data.
/// </summary>
public static class ImageManager
{
	public static void SaveTextureToDisk(string directory, string fileName, Texture2D texture)
	{
		Directory.CreateDirectory(directory);
		using (BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(directory, fileName))))
		{
			byte[] data = texture.GetRawTextureData();
			writer.Write(texture.width);
			writer.Write(texture.height);
			writer.Write((int)texture.format);
			writer.Write(data.Length);
			writer.Write(data);
		}
	}

	/// <summary>
	/// Null when there is no such file.
	/// </summary>
	public static Texture2D LoadTextureFromDisk(string directory, string fileName)
	{
		string path = Path.Combine(directory, fileName);
		if (!File.Exists(path))
			return null;
		using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
		{
			int width = reader.ReadInt32();
			int height = reader.ReadInt32();
			TextureFormat format = (TextureFormat)reader.ReadInt32();
			Texture2D texture = new Texture2D(width, height, format, false);
			texture.LoadRawTextureData(reader.ReadBytes(reader.ReadInt32()));
			return texture;
		}
	}
}
