/*
 * Makes the camera follow the object named Player on x and y, each axis on its own, while keeping
 * the camera's z.
 */
using UnityEngine;

public class camera_sled : MonoBehaviour 
{
	Transform my_Transform, tarjet;
	public GameObject[] point_limit_move_camera;
	
	void Start () 
	{
		tarjet       = GameObject.Find("Player").transform;
		my_Transform = transform;
	}
	
	void Update () 
	{
		if(tarjet != null) // передвигаем камеру
		{
			// An axis follows only while the player is strictly between its two markers: 0 above
			// and 1 below, 2 right and 3 left. Outside them, that axis keeps its last position.
			if(tarjet.position.y < point_limit_move_camera[0].transform.position.y 
				&& tarjet.position.y > point_limit_move_camera[1].transform.position.y) // вверх и вниз
			{
				my_Transform.position = new Vector3(my_Transform.position.x,tarjet.position.y,my_Transform.position.z);
			}
			if(tarjet.position.x < point_limit_move_camera[2].transform.position.x 
				&& tarjet.position.x > point_limit_move_camera[3].transform.position.x) // влево и вправо
			{
				my_Transform.position = new Vector3(tarjet.position.x,my_Transform.position.y,my_Transform.position.z);
			}
		}
	}
}
