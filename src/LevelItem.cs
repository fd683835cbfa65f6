/*
 * Holds the scene parts of one level entry (its text, lock and medal renderers and collider), plus
 * an index, level and bucket that are set at runtime rather than serialized.
 */
using UnityEngine;


public class LevelItem : MonoBehaviour
{
	private const string lockedText = "Locked";
	public TextMesh levelText;
	public Renderer levelTextRenderer;
	
	public Renderer medalRenderer;
	
	public GameObject colliderGO;
	
	[System.NonSerialized]
	public int index;
	
	[System.NonSerialized]
	public LevelObject levelObject;
	
	[System.NonSerialized]
	public BucketItem bucketItem;
	
	private bool locked = false;
	/// <summary>
	/// The lock renderer shows only while the item is both visible and locked. Setting Locked to
	/// false leaves the text as it is.
	/// </summary>
	public bool Locked { get { return locked; } set { locked = value; if (locked) {levelText.text = lockedText;} lockRenderer.enabled = visible && locked; } }
	private bool visible = true;
	public bool Visible { get { return visible; } set { visible = value; levelTextRenderer.enabled = visible; lockRenderer.enabled = visible && locked; medalRenderer.enabled = visible; colliderGO.active = visible;} }
	public Renderer lockRenderer;
}
