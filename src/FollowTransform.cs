/// Simple script to keep a transform in the same position as another transform

[System.Serializable]
public class FollowTransform : UnityEngine.MonoBehaviour {
    /// The transform to  match
    public UnityEngine.Transform targetTransform;
    
    /// If true match the forward vector as well
    public bool faceForward;
    
    /// Private reference to this transform
    private UnityEngine.Transform thisTransform;
    
    /// Cache this transform
    public void Start() => thisTransform = transform;
    
    /// Match the transform's position (and optionally the forward vector)
    public void Update() {
        // targetTransform must be assigned before the first Update, or this throws.
        thisTransform.position = targetTransform.position;
        // Only forward is copied, so roll around that axis can differ from the target.
        if (faceForward) thisTransform.forward = targetTransform.forward;
    }
}
