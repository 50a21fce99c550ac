using UnityEngine;
using System;

/// <summary>
/// Reads a text asset from Resources: one record a line, its fields separated by ";". read fills
/// dataArray with all fields of all records in order, so a caller steps through it by the record
/// width.
/// </summary>
[Serializable]
public class dataReader : MonoBehaviour
{
	[NonSerialized]public UnityScript.Lang.Array dataArray = new UnityScript.Lang.Array();

	public virtual void read(string name)
	{
		dataArray = new UnityScript.Lang.Array();
		TextAsset asset = Resources.Load(name) as TextAsset;
		foreach (string line in asset.text.Split(new char[]{'\r','\n'}, StringSplitOptions.RemoveEmptyEntries))
		{
			foreach (string field in line.Split(';'))
				dataArray.Push(field.Trim());
		}
	}
}
