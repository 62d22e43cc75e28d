/*
 * Holds a rigidbody to the XY plane on each physics step by setting its z position to zero and
 * keeping only the z Euler angle of its rotation.
 */
using UnityEngine;

public class Fixed2D : MonoBehaviour
{
	protected Rigidbody _rb;
	
	
	
	private void Start()
	{
		_rb = rigidbody;
	}


	private void FixedUpdate()
	{
		Vector3 pos = _rb.position;
		pos.z = 0;
		_rb.position = pos;

		Quaternion rot = _rb.rotation;
		// A rotation read as Euler (10, 20, 45) becomes (0, 0, 45).
		_rb.rotation = Quaternion.Euler( 0, 0, rot.eulerAngles.z );
	}

}
