/*
 * Describes a purchasable item by SKU, price text, type and count, built through Create, which
 * passes the SKU through ConvertSku unchanged.
 */
using RedefineDef;
using UnityEngine;

public struct PayableUnit
{
	public string Sku { get; private set; }

	public string Price { get; private set; }

	public PayableType Type { get; private set; }

	public int Count { get; private set; }

	public static PayableUnit Create(string sku, string price, PayableType type, int count)
	{
		return new PayableUnit()
			{ Sku = ConvertSku(sku), Price = price, Type = type, Count = count };
	}

    private static string ConvertSku(string sku)
    {
        return sku;
    }

	/// <summary>
	/// Two units match when their SKUs are equal, compared case-sensitively; price, type and count
	/// are ignored.
	/// </summary>
	public static bool Equals(PayableUnit unitA, PayableUnit unitB)
	{
		return string.Equals(unitA.Sku, unitB.Sku);
	}
}
