using System;

/// <summary>
/// Wrapper that carries a compressed save as Base64 text inside a JSON object.
/// </summary>
public class CompressData
{
	[Serializable]
	public class CompressJson
	{
		public string JsonData;
	}
}
