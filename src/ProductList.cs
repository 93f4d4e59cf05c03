using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Prices and effects of every product, read from the "ProductList" text asset. Each row is
/// Product,Level,Price,Effect,Relative after a header line. A row with an empty Level is a
/// SimpleProduct; rows with a Level are the levels of a ProductWithLevels, in file order.
/// </summary>
public class ProductList {
	
	private static ProductList instance;
	
	public static ProductList Instance {
		get {
			if (instance == null) {
				instance = new ProductList();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Holds a SimpleProduct or a ProductWithLevels per product, in file order.
	/// </summary>
	public Dictionary<InAppHelper.Product, object> productsDictionary;
	
	/// <summary>
	/// price is in bucks, except for the store products (bucks packs, double coins, subscription),
	/// whose price is in dollars. A relative effect scales the base value; otherwise it replaces
	/// it. A bucks pack's effect is the number of bucks it grants.
	/// </summary>
	public class SimpleProduct {
		public float price;
		public float effect;
		public bool relative;
	}
	
	/// <summary>
	/// levelsProducts[n] is the level bought when the stored level is n.
	/// </summary>
	public class ProductWithLevels {
		public List<SimpleProduct> levelsProducts = new List<SimpleProduct>();
	}
	
	private enum ProductRow {
		Product = 0, Level = 1, Price = 2, Effect = 3, Relative = 4
	}
	
	/// <summary>
	/// Rebuilds the dictionary from the file, so calling it again gives the same contents.
	/// </summary>
	public void parseCSV () {
		productsDictionary = new Dictionary<InAppHelper.Product, object>();
		TextAsset data = (TextAsset)Resources.Load("ProductList", typeof(TextAsset));
		StringReader sr = new StringReader(data.text);
		
		//column headers on first line
		string line = sr.ReadLine();
		while ((line = sr.ReadLine()) != null) {
			string[] values = line.Split(',');
			InAppHelper.Product product = (InAppHelper.Product)Enum.Parse(typeof(InAppHelper.Product), values[(int)ProductRow.Product]);
			
			SimpleProduct simple = new SimpleProduct();
			simple.price = float.Parse(values[(int)ProductRow.Price], CultureInfo.InvariantCulture);
			simple.effect = float.Parse(values[(int)ProductRow.Effect], CultureInfo.InvariantCulture);
			simple.relative = values[(int)ProductRow.Relative].ToUpper().Contains("X");
			
			if (values[(int)ProductRow.Level] == string.Empty) {
				productsDictionary.Add(product, simple);
			} else {
				if (!productsDictionary.ContainsKey(product)) {
					productsDictionary.Add(product, new ProductWithLevels());
				}
				((ProductWithLevels)productsDictionary[product]).levelsProducts.Add(simple);
			}
		}
	}
}
