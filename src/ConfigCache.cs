/*
 * Collects TextAssets in a dictionary through setTextAsset, then parser copies the values into the
 * xmlas array that getTextAsset scans. The array is filled only by parser, so parser must run
 * after the last add and before any lookup.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[SerializeField]
public class ConfigCache:DortaviaXMLCache {

	public int xmlTotal;

	public TextAsset[] xmlas;

	public Dictionary<String,UnityEngine.TextAsset> xmls = new Dictionary<string, TextAsset>();


	public void setTextAsset(string k,UnityEngine.TextAsset v){
		// Dictionary.Add throws on a duplicate key, and xmlTotal follows the dictionary count.
		xmls.Add (k, v);
		xmlTotal =  xmls.Count;
	}

	public void parser(){
		if (xmlTotal == 0)
			return;
		xmlas = new TextAsset[xmlTotal];
		int idx = 0;
		Dictionary<string, UnityEngine.TextAsset>.Enumerator enumerator = xmls.GetEnumerator ();
		while (enumerator.MoveNext() ) {
			KeyValuePair<string, UnityEngine.TextAsset> current = enumerator.Current;
			xmlas [idx] = current.Value;
			idx++;
		}
	}

	public TextAsset getTextAsset(string k){
		for (int i = 0; i < xmlas.Length; i++) {
			// Matches on the asset's own name, not on the key given to setTextAsset, and returns
			// null when nothing matches.
			if (xmlas [i].name == k) {
				return xmlas [i];
			}
		}
		return null;
	}
}
