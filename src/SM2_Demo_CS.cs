using UnityEngine;

public class SM2_Demo_CS:MonoBehaviour {
	
	// Demo code for SpriteManager2.
	
	// pose shuffle
	public PackedSprite posedSprite;
	protected string labelContent;
	public TextMesh posedSpriteLabel;
	protected int currentPose = 0;


	// resizing sprite
	public PackedSprite resizingSprite;

	
	// crazy Sprite
	public PackedSprite funkySprite;
	protected float stepper = 0.0f;
	
	// Use this for initialization
	void Start () {
		
		// setup pose shuffle
		labelContent = posedSpriteLabel.text;
		InvokeRepeating("ChangePose", 1f, 1f);
		
		// setup crazy Sprite
		funkySprite.SetAnimCompleteDelegate(LookUpAnimDone);
		funkySprite.PlayAnimInReverse("Look up");
		InvokeRepeating("PauseUnpauseFunkyAnim", 1f, 1f);
		
		// setup sprite resizing
		resizingSprite.SetSpriteResizedDelegate(HandleResize);
	}
	
	// Handler for Sprite resizing.
	public void HandleResize(float newWidth, float newHeight, SpriteRoot sprite)
	{
		// Assumes the sprite carries a BoxCollider; the cast fails otherwise.
		BoxCollider coll = (BoxCollider)sprite.gameObject.collider;
		
		// keep the top left corner in the same place
		Vector3 oldSize = coll.size;
		coll.size = new Vector3(newWidth, newHeight, 0.1f);
		// Shifting the centre by half the size change, x positive and y negative, keeps the
		// top-left fixed: growing width 2 to 4 moves the centre x by 1.
		coll.center += Vector3.Scale(coll.size - oldSize, new Vector3(0.5f, -0.5f, 1));
	}
	
	// Choose a random pose for the pose-shuffle Sprite and display the pose number
	// in a lable under the Sprite.
	void ChangePose()
	{
		// Upper bound is exclusive, so every pose index is reachable; the label adds one to show
		// it from 1.
		currentPose = Random.Range(0, posedSprite.animations.Length);
		posedSprite.PlayAnim(currentPose);
		
		posedSpriteLabel.text = labelContent + "\nPose " + (currentPose + 1);
	}
	
	// The Look-Up animation is finished -- set about munching.
	void LookUpAnimDone(SpriteBase sprite)
	{
		// Swapping the completion handler before each play makes the two animations alternate
		// forever.
		sprite.SetAnimCompleteDelegate(MunchAnimDone);
		sprite.PlayAnim("Munch");
	}
	
	// Done munching. Look back up.
	void MunchAnimDone(SpriteBase sprite)
	{
		sprite.SetAnimCompleteDelegate(LookUpAnimDone);
		sprite.PlayAnimInReverse("Look up");
	}
	
	// Called every second.
	// Pause the crazy Sprite if he's animating, unpause if he's not animating.
	void PauseUnpauseFunkyAnim()
	{
		// Toggles every second, so the animation alternately runs and stops in one-second
		// stretches.
		if (funkySprite.IsAnimating())
			funkySprite.PauseAnim();
		else
			funkySprite.UnpauseAnim();
	}
	
	
	// Update is called once per frame
	void Update () {
		stepper += 2.0f * Time.deltaTime;
		// Alpha spans 0.8 plus or minus 1, so it goes past 1 and below 0 at times.
		funkySprite.SetColor(new Color(Mathf.Sin(stepper * 0.5f), Mathf.Cos(stepper * 0.1f), Mathf.Sin(stepper * 0.3f), 0.8f + Mathf.Sin(stepper * 0.2f)));
		funkySprite.SetOffset(new Vector3(Mathf.Sin(stepper), Mathf.Cos(stepper), Mathf.Sin(stepper)) * 0.3f);
	}
}
