// Stand-in for the engine's textures (the engine does not run here): images are decoded with
// StbImageSharp and encoded with StbImageWriteSharp; with no renderer, a frame read is blank.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine {
	public class Texture : Object {
		public int width;
		public int height;
	}

	public enum TextureFormat {
		RGB24
	}

	public class Texture2D : Texture {
		byte[] pixels;

		public Texture2D(int width, int height){
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height){
		}

		/// <summary>Takes the PNG or JPEG image and its size; on bytes that are no image it returns false.</summary>
		public bool LoadImage(byte[] data){
			ImageResult image;
			try {
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			} catch(Exception) {
				return false;
			}
			width = image.Width;
			height = image.Height;
			pixels = image.Data;
			return true;
		}

		public byte[] EncodeToPNG(){
			MemoryStream png = new MemoryStream();
			new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray();
		}

		public void ReadPixels(Rect source, int destX, int destY){
			pixels = new byte[width * height * 4];
		}

		public void Apply(){
		}
	}
}
