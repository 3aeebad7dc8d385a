/*
 * Loads a text asset from Resources and deserializes its XML into T with XmlSerializer, returning
 * null when no usable asset is found.
 */
using System.Xml;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

/// <summary>
/// xmlファイル読み込むやつ対象は[クラス名を枝にしてそれで終端している]フォーマット
/// </summary>
public class XmlReader
{


	/// <summary>
	/// xml読み込む
	/// </summary>
	/// <typeparam name="T">読み込むクラス名[ファイル名と同じにしてください]</typeparam>
	/// <param name="path">パスの前置き(開始はResourcesフォルダから)Resources/+_pathでなんかいい感じに読み込んでくれる</param>
	/// <returns>クラス結果</returns>
	public static T LoadFromXml<T>(string path) where T : class
	{
		// The as cast yields null both when nothing exists at path and when the asset is not a
		// TextAsset.
		TextAsset xmlData = Resources.Load(path) as TextAsset;
		if (xmlData == null) 
		{
			Debug.Log("nullだってよｗｗ");
			return null;
		}
		XmlSerializer serializer = new XmlSerializer (typeof(T));
		StringReader reader = new StringReader(xmlData.text);

		// The XML root must match what XmlSerializer expects for T.
		return (T)serializer.Deserialize(reader);
	}
}
