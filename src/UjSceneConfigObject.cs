/*
 * Serializable asset holding a target point and radius plus two sets of view settings: position,
 * field of view, clip planes and fog range.
 */
using UnityEngine;

public sealed class UjSceneConfigObject : ScriptableObject {
    public int radius = 51;

    public Vector3 target = Vector3.zero;

    public Vector3 pos1 = Vector3.zero;
    public float fov1 = 30;
    public Vector2 clipPlane1 = new Vector2(0.3f, 1000);
    public bool fogEnable1 = false;
    public float fogStart1 = 0;
    public float fogEnd1 = 0;

    public Vector3 pos2 = Vector3.zero;
    /// <summary>
    /// The second set starts zeroed, unlike the first set's field of view of 30 and clip range of
    /// 0.3 to 1000.
    /// </summary>
    public float fov2 = 0;
    public Vector2 clipPlane2 = Vector2.zero;
    public bool fogEnable2 = false;
    public float fogStart2 = 0;
    public float fogEnd2 = 0;

    void Awake()
    {
		
	}
    
	public void Dispose()
	{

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
