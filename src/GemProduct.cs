using System;

/// <summary>
/// A gem pack of the shop; Count is the number of gems it gives.
/// </summary>
[Serializable]
public class GemProduct
{
	public int Count;
}
