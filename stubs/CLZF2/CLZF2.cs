// Stand-in for the CLZF2 LZF compressor the game saves with (written from the LZF format; the byte format is what saves need).
using System;
using System.Collections.Generic;

/// <summary>
/// LZF compression: a control byte below 32 starts a run of ctrl+1 literal bytes, otherwise it is a
/// back-reference of (ctrl >> 5) + 2 bytes (7 means one more length byte) at a 13-bit distance.
/// </summary>
public static class CLZF2
{
	private const int MaxOffset = 1 << 13;
	private const int MaxMatch = 7 + 255 + 2;
	private const int HashBits = 14;

	public static byte[] Compress(byte[] input)
	{
		var output = new List<byte>(input.Length + input.Length / 16 + 8);
		var table = new int[1 << HashBits];
		for (int i = 0; i < table.Length; i++)
			table[i] = -1;
		int literalStart = 0;
		int ip = 0;
		while (ip + 2 < input.Length)
		{
			int hash = (int)((uint)(input[ip] << 16 | input[ip + 1] << 8 | input[ip + 2]) * 2654435761u >> (32 - HashBits));
			int reference = table[hash];
			table[hash] = ip;
			int offset = ip - reference - 1;
			if (reference >= 0 && offset < MaxOffset && input[reference] == input[ip]
				&& input[reference + 1] == input[ip + 1] && input[reference + 2] == input[ip + 2])
			{
				WriteLiterals(output, input, literalStart, ip);
				int length = 3;
				int max = Math.Min(MaxMatch, input.Length - ip);
				while (length < max && input[reference + length] == input[ip + length])
					length++;
				int code = length - 2;
				if (code < 7)
					output.Add((byte)((code << 5) | (offset >> 8)));
				else
				{
					output.Add((byte)((7 << 5) | (offset >> 8)));
					output.Add((byte)(code - 7));
				}
				output.Add((byte)(offset & 0xff));
				ip += length;
				literalStart = ip;
			}
			else
				ip++;
		}
		WriteLiterals(output, input, literalStart, input.Length);
		return output.ToArray();
	}

	public static byte[] Decompress(byte[] input)
	{
		var output = new List<byte>(input.Length * 2);
		int ip = 0;
		while (ip < input.Length)
		{
			int control = input[ip++];
			if (control < 32)
			{
				for (int i = 0; i <= control; i++)
					output.Add(input[ip++]);
				continue;
			}
			int length = control >> 5;
			if (length == 7)
				length += input[ip++];
			int reference = output.Count - ((control & 0x1f) << 8) - 1 - input[ip++];
			if (reference < 0)
				throw new FormatException("CLZF2: invalid back-reference");
			for (int i = 0; i < length + 2; i++)
				output.Add(output[reference + i]);
		}
		return output.ToArray();
	}

	private static void WriteLiterals(List<byte> output, byte[] input, int from, int to)
	{
		while (from < to)
		{
			int count = Math.Min(32, to - from);
			output.Add((byte)(count - 1));
			for (int i = 0; i < count; i++)
				output.Add(input[from + i]);
			from += count;
		}
	}
}
