/*
 * Contract for objects that hold a render camera, which can be assigned through the property or
 * either SetCamera overload.
 */
using UnityEngine;

public interface IUseCamera {
	void SetCamera();
	void SetCamera(Camera c);
	Camera RenderCamera { get; set; }
}
