/*
 * Spins the assigned target around its local Z axis in 30-degree steps, one step each time more
 * than 0.1 seconds pass.
 */
using UnityEngine;

public class Rotation : MonoBehaviour {

	//旋转物体的Transform组件
	public Transform m_target;
	float m_lastTime;

	void OnEnable() {
		m_lastTime = Time.time;
	}

	void Update() {
		//每0.1秒旋转一次圆环图片
		if (Time.time - m_lastTime > 0.1f) {
			m_target.localEulerAngles = new Vector3(m_target.localEulerAngles.x, m_target.localEulerAngles.y,
				m_target.localEulerAngles.z + 30);
			m_lastTime = Time.time;
		}
	}
}
