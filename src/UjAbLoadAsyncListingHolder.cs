/*
 * Serializable listing of objects kept as parallel lists of type code and name. construct must run
 * before appendOne, which records each object's kind and name, and TypeFromEnum maps a recorded
 * code back to a Unity type.
 */
using UnityEngine;
using System.Collections.Generic;

public class UjAbLoadAsyncListingHolder : ScriptableObject
{
	public enum ObjectTypeEnum
	{
		eUnknown = 0,
		eGameObject = 1,
		eTransform = 2,
		eMaterial = 3,
	};
	
	public List<ObjectTypeEnum> ObjTypeList = null;
	public List<string> ObjNameList = null;
	/// <summary>
	/// Matches the length of both lists as long as entries are added only through appendOne.
	/// </summary>
	public int ObjCount = 0;
	
	public void construct()
	{
		this.ObjTypeList = new List<ObjectTypeEnum>();
		this.ObjNameList = new List<string>();
		this.ObjCount = 0;
	}
	
	public void appendOne(UnityEngine.Object obj)
	{
		ObjectTypeEnum type = ObjectTypeEnum.eUnknown;
		if (obj is GameObject){
			type = ObjectTypeEnum.eGameObject;
		}else if(obj is Transform){
			type = ObjectTypeEnum.eTransform;
		}else if(obj is Material){
			type = ObjectTypeEnum.eMaterial;
		}
		
		// Objects other than GameObject, Transform or Material are still recorded, as eUnknown,
		// after a warning.
		if (type == ObjectTypeEnum.eUnknown){
			Debug.LogWarning(string.Format("{0} {1}",obj.name,obj.GetType()));
		}
			
		ObjTypeList.Add(type);
		ObjNameList.Add(obj.name);
		ObjCount++;
	}
	
	public System.Type TypeFromEnum(ObjectTypeEnum e)
	{
		System.Type type = null;
		switch (e) {
			case ObjectTypeEnum.eGameObject:
				type = typeof(GameObject);
				break;
			case ObjectTypeEnum.eTransform:
				type = typeof(Transform);
				break;
			case ObjectTypeEnum.eMaterial:
				type = typeof(Material);
				break;
			default:
				// eUnknown and any unlisted code map to the base Object type.
				type = typeof(UnityEngine.Object);
				break;
		}
		return type;
	}
	
	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	void OnDestroy()
	{
	}
}
