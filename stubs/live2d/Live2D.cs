/*
 * Stand-in for the Live2D model library (not its code): a model keeps its parameters by name
 * (setParamFloat with a weight blends toward the value), its textures and matrix, and counts its
 * updates and draws; nothing is drawn. Motions are read from lines of "PARAM=v0,v1,..." at 30
 * frames a second; the clock is the engine's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace live2d
{
	public static class Live2D
	{
		public static bool initialized { get; private set; }
		public static void init() => initialized = true;
	}

	public static class UtSystem
	{
		public static long getUserTimeMSec() => (long)(Time.time * 1000f);
	}

	public class Live2DModelUnity
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		public readonly Dictionary<int, Texture2D> textures = new Dictionary<int, Texture2D>();
		public Matrix4x4 matrix { get; private set; }
		public int updateCount { get; private set; }
		public int drawCount { get; private set; }
		float canvasWidth = 1000f;

		// The moc data is not read beyond its canvas width, given as "width=N" when present.
		public static Live2DModelUnity loadModel(byte[] moc)
		{
			Live2DModelUnity model = new Live2DModelUnity();
			foreach (string line in Encoding.UTF8.GetString(moc).Split('\n'))
				if (line.StartsWith("width=") && float.TryParse(line.Substring(6), out float w)) model.canvasWidth = w;
			return model;
		}
		public void setTexture(int index, Texture2D texture) => textures[index] = texture;
		public float getCanvasWidth() => canvasWidth;
		public void setMatrix(Matrix4x4 m) => matrix = m;
		public float getParamFloat(string id) => parameters.TryGetValue(id, out float v) ? v : 0f;
		public void setParamFloat(string id, float value) => setParamFloat(id, value, 1f);
		public void setParamFloat(string id, float value, float weight) => parameters[id] = getParamFloat(id) * (1f - weight) + value * weight;
		public void update() => updateCount++;
		public void draw() => drawCount++;
	}

	public class Live2DMotion
	{
		internal Dictionary<string, float[]> curves = new Dictionary<string, float[]>();
		internal const float Fps = 30f;
		internal float duration => curves.Count == 0 ? 0f : curves.Values.Max(v => v.Length) / Fps;
		public static Live2DMotion loadMotion(byte[] data)
		{
			Live2DMotion motion = new Live2DMotion();
			foreach (string line in Encoding.UTF8.GetString(data).Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq <= 0 || line.StartsWith("$") || line.StartsWith("#")) continue;
				motion.curves[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Split(',').Select(s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			}
			return motion;
		}
	}

	public class MotionQueueManager
	{
		Live2DMotion current;
		long startedAt;
		public void startMotion(Live2DMotion motion, bool autoDelete)
		{
			current = motion;
			startedAt = UtSystem.getUserTimeMSec();
		}
		float elapsed => (UtSystem.getUserTimeMSec() - startedAt) / 1000f;
		public bool isFinished() => current == null || elapsed >= current.duration;
		public void updateParam(Live2DModelUnity model)
		{
			if (current == null) return;
			int frame = (int)(elapsed * Live2DMotion.Fps);
			foreach (var curve in current.curves)
				model.setParamFloat(curve.Key, curve.Value[Math.Min(frame, curve.Value.Length - 1)]);
		}
	}

	/// <summary>Keeps the eyes open for a few seconds, then closes and opens them over 0.3 s.</summary>
	public class EyeBlinkMotion
	{
		long nextBlink = -1;
		const long Interval = 3000, Closing = 100, Closed = 50, Opening = 150;
		public void setParam(Live2DModelUnity model)
		{
			long now = UtSystem.getUserTimeMSec();
			if (nextBlink < 0) nextBlink = now + Interval;
			long t = now - nextBlink;
			float open = t < 0 ? 1f
				: t < Closing ? 1f - (float)t / Closing
				: t < Closing + Closed ? 0f
				: t < Closing + Closed + Opening ? (float)(t - Closing - Closed) / Opening
				: 1f;
			if (t >= Closing + Closed + Opening) nextBlink = now + Interval;
			model.setParamFloat("PARAM_EYE_L_OPEN", open);
			model.setParamFloat("PARAM_EYE_R_OPEN", open);
		}
	}
}

namespace live2d.framework
{
	/// <summary>Eases toward its target at a limited speed each update.</summary>
	public class L2DTargetPoint
	{
		float targetX, targetY, x, y;
		const float MaxStep = 0.1f;
		public void Set(float x, float y) { targetX = x; targetY = y; }
		public void update()
		{
			x += Math.Clamp(targetX - x, -MaxStep, MaxStep);
			y += Math.Clamp(targetY - y, -MaxStep, MaxStep);
		}
		public float getX() => x;
		public float getY() => y;
	}

	/// <summary>Swings the hair parameters after the head angle with a damped spring.</summary>
	public class L2DPhysics
	{
		float angle, speed;
		public static L2DPhysics load(byte[] data) => new L2DPhysics();
		public void updateParam(Live2DModelUnity model)
		{
			speed += (model.getParamFloat("PARAM_ANGLE_X") - angle) * 0.1f;
			speed *= 0.8f;
			angle += speed;
			model.setParamFloat("PARAM_HAIR_FRONT", angle / 30f);
			model.setParamFloat("PARAM_HAIR_BACK", angle / 30f);
		}
	}
}
