/*
 * Fades the renderer on its object to transparent: Fade starts it, and each frame lowers the alpha
 * of the renderer's materials until it reaches 0 after the given duration.
 */
using UnityEngine;

public class FadeController : MonoBehaviour
{
	Renderer _renderer;
	float _duration;
	float _time = -1f;

	public void Fade(RenderMode mode, float duration)
	{
		_renderer = GetComponent<Renderer>();
		_duration = duration;
		_time = 0f;
	}

	void Update()
	{
		if (_time < 0f || _renderer == null) return;

		_time += Time.deltaTime;
		float alpha = _duration > 0f ? 1f - Mathf.Clamp01(_time / _duration) : 0f;
		foreach (Material m in _renderer.materials)
		{
			Color c = m.color;
			c.a = alpha;
			m.color = c;
		}

		if (alpha <= 0f) _time = -1f;
	}
}
