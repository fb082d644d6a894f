using System.IO;

namespace TalleTix
{
	/// <summary>
	/// Saves a bool array as a binary file: its length, then one byte per value.
	/// </summary>
	public static class Serialization
	{
		public static void SaveToBinary(string path, bool[] values)
		{
			using (BinaryWriter writer = new BinaryWriter(File.Create(path))) {
				writer.Write(values.Length);
				foreach (bool value in values) {
					writer.Write(value);
				}
			}
		}

		public static bool LoadFromBinary(string path, out bool[] values)
		{
			values = null;
			if (!File.Exists(path)) {
				return false;
			}
			using (BinaryReader reader = new BinaryReader(File.OpenRead(path))) {
				values = new bool[reader.ReadInt32()];
				for (int i = 0; i < values.Length; i++) {
					values[i] = reader.ReadBoolean();
				}
			}
			return true;
		}
	}
}
