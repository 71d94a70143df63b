/// <summary>
/// Turns the attached camera's near clip plane into an oblique plane that matches a horizontal
/// plane through the plane transform. Each frame before culling, OnPreCull builds that plane in
/// camera space and passes it with the current projection to CalculateObliqueMatrix.
/// </summary>
[System.Serializable]
public class ObliqueNear : UnityEngine.MonoBehaviour {
    public UnityEngine.Transform plane;
    public UnityEngine.Matrix4x4 CalculateObliqueMatrix(UnityEngine.Matrix4x4 projection, UnityEngine.Vector4 clipPlane) {
        // Clip-space corner on the far side of the plane, brought back into camera space.
        UnityEngine.Vector4 corner = projection.inverse * new UnityEngine.Vector4(UnityEngine.Mathf.Sign(clipPlane.x), UnityEngine.Mathf.Sign(clipPlane.y), 1f, 1f);
        // Scaling so the corner satisfies the adjusted far plane.
        UnityEngine.Vector4 scaledPlane = clipPlane * (2f / UnityEngine.Vector4.Dot(clipPlane, corner));
        // Indices 2, 6, 10, 14 are the third row in Unity's column-major indexing. Setting it to
        // the scaled plane minus the fourth row puts the near plane on the clip plane.
        projection[2] = scaledPlane.x - projection[3];
        projection[6] = scaledPlane.y - projection[7];
        projection[10] = scaledPlane.z - projection[11];
        projection[14] = scaledPlane.w - projection[15];
        return projection;
    }
    public void OnPreCull() {
        UnityEngine.Matrix4x4 projection = camera.projectionMatrix;
        UnityEngine.Matrix4x4 worldToCamera = camera.worldToCameraMatrix;
        UnityEngine.Vector3 planePosition = worldToCamera.MultiplyPoint(plane.position);
        UnityEngine.Vector3 planeNormal = worldToCamera.MultiplyVector(-UnityEngine.Vector3.up);
        planeNormal.Normalize();
        UnityEngine.Vector4 clipPlane = planeNormal;
        // The w term puts the plane through the transformed position.
        clipPlane.w = -UnityEngine.Vector3.Dot(planeNormal, planePosition);
        camera.projectionMatrix = CalculateObliqueMatrix(projection, clipPlane);
    }
}
