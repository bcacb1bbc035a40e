/*
 * A mutable 2D float point used alongside Unity vectors and Json.NET. Arithmetic methods and
 * operators return new Points and leave both operands unchanged, while invert changes the point in
 * place. JsonIgnore keeps length out of the JSON, leaving x and y.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

namespace Math3Bridge.Utilities {
	public class Point {
		public float x = 0.0f;
		public float y = 0.0f;

		public Point(float x = 0.0f, float y = 0.0f) {
			this.x = x;
			this.y = y;
		}
		public override string ToString() {
			return "(" + this.x + " : " + this.y + ")";
		}
		public static Point operator +(Point point1, Point point2) {
			return point1.add(point2);
		}
		public static Point operator -(Point point1, Point point2) {
			return point1.substract(point2);
		}
		public static Point operator *(Point point1, double multiplier) {
			return point1.multiply(multiplier);
		}
		public static Point operator /(Point point1, double divisor) {
			return point1.divide(divisor);
		}
		[JsonIgnore]
		public float length {
			get {
				float vx = this.x;
				float vy = this.y;
				return (float)Math.Sqrt(vx * vx + vy * vy);
			}
		}
		/// <summary>
		/// Uses Math.Round's default midpoint rule, which rounds halves to the nearest even digit.
		/// </summary>
		public Point round(int precision) {
			return new Point((float)Math.Round(this.x, precision), (float)Math.Round(this.y, precision));
		}
		public static Point vectorToPoint(Vector3 vector) {
			return new Point(vector.x, vector.y);
		}
		public static Point vectorToPoint(Vector2 vector) {
			return new Point(vector.x, vector.y);
		}
		/// <summary>
		/// Euclidean distance; from (1,1) to (4,5) it is 5.
		/// </summary>
		public float distance(float x, float y) {
			Point point = new Point(x, y);
			point.x -= this.x;
			point.y -= this.y;
			return point.length;
		}
		public float distance(Point point) {
			return distance(point.x, point.y);
		}
		public float distance(Vector2 point) {
			return distance(point.x, point.y);
		}
		public void invert() {
			this.x = -this.x;
			this.y = -this.y;
		}
		/// <summary>
		/// Exact float comparison with no tolerance; this is separate from object.Equals.
		/// </summary>
		public bool equals(Point point) {
			return equals(point.x, point.y);
		}
		public bool equals(float x, float y) {
			return this.x == x && this.y == y;
		}
		public Point average(Point point) {
			return new Point((x + point.x) / 2.0f, (y + point.y) / 2.0f);
		}
		public Point clone() {
			return new Point(this.x, y);
		}
		public Point substract(Point point) {
			return new Point(x - point.x, y - point.y);
		}
		public Point substract(Vector2 point) {
			return new Point(x - point.x, y - point.y);
		}
		public Point substract(Vector3 point) {
			return new Point(x - point.x, y - point.y);
		}
		public Point add(Point point) {
			return new Point(x + point.x, y + point.y);
		}
		/// <summary>
		/// Dividing by 0 follows float rules and gives infinity or NaN.
		/// </summary>
		public Point divide(double divisor) {
			return new Point(x / (float)divisor, y / (float)divisor);
		}
		public Point multiply(double multiplier) {
			return new Point(x * (float)multiplier, y * (float)multiplier);
		}
		/// <summary>
		/// Returns the radians from the +x axis to the vector from this point to the argument, in
		/// the range 0 to 2π. Example: from (0,0) to (0,-1), acos(0) is π/2, and the negative y
		/// turns it into 3π/2. Equal points give zero length and a NaN result.
		/// </summary>
		public float getAngle(Point point) {
			double angle;
			Point dp = point.substract(this);
			float len = dp.length;
			float cos = dp.x / len;
			angle = Math.Acos(cos);
			if (dp.y < 0) {
				angle = (Math.PI * 2 - angle);
			}
			return (float)angle;
		}
	}
}
