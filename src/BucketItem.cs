using UnityEngine;

// <summary>
// The bucket a LevelItem sits in
// </summary>
public class BucketItem : MonoBehaviour {
}
