/*
 * A mutable 2D vector of floats with arithmetic, angles, rotation, reflection and line geometry.
 * Add, Scale, Normalize, the rotations and similar methods change this instance and return it for
 * chaining. The operators, Clone, Normal and the static helpers build new vectors instead. A
 * static counter records every construction.
 */
using System;

//** Classic 2D Vector definition with some functionality
namespace Physics {
	
	public class Vec2 {
		/// <summary>
		/// Incremented by every constructor call, including clones, operator results and each read
		/// of zero.
		/// </summary>
		private static int count = 0;
		/// <summary>
		/// Returns a new instance on every read, so mutating it leaves later reads untouched.
		/// </summary>
		public static Vec2 zero { get { return new Vec2(0, 0); } }

		private static Random rnd = new Random();

		public float x = 0;
		public float y = 0;

		
		public Vec2(float pX = 0, float pY = 0) {
			x = pX;
			y = pY;
			count++;
		}

		public override string ToString () {
			return String.Format("({0}, {1})", x, y);
		}
		
		//** Additive function (returns altered self)
		public Vec2 Add(Vec2 other) {
			x += other.x;
			y += other.y;
			return this;
		}
		
		//** Subtractive function (returns altered self)
		public Vec2 Subtract(Vec2 other) {
			x -= other.x;
			y -= other.y;
			return this;
		}
		
		//** Scaling function (returns altered self)
		public Vec2 Scale(float alpha) {
			x *= alpha;
			y *= alpha;
			return this;
		}
		
		//** Addition operator (returns clone)
		public static Vec2 operator +(Vec2 left, Vec2 right) {
			// The left operand is cloned first, so neither operand changes: (1,2) + (3,4) gives a
			// new (4,6).
			return left.Clone().Add(right);
		}
		
		//** Subtraction operator (returns clone)
		public static Vec2 operator -(Vec2 left, Vec2 right) {
			return left.Clone().Subtract(right);
		}
		
		//** Scaling operator (returns clone)
		public static Vec2 operator *(Vec2 vec, float scalar) {
			return vec.Clone().Scale(scalar);
		}
		
		//** Scaling operator (returns clone)
		public static Vec2 operator *(float scalar, Vec2 vec) {
			return vec.Clone().Scale(scalar);
		}
		
		//** Dot product operator
		public static float operator *(Vec2 left, Vec2 right) {
			// Multiplying two vectors gives the dot product, a float rather than a vector.
			return left.Dot(right);
		}
		
		//** Length function
		public float Length()
		{
			return (float)Math.Sqrt(x * x + y * y);
		}

		//** Length squared function
		public float LengthSqr()
		{
			return (x * x + y * y);
		}

		//** Normalization function (returns altered self)
		public Vec2 Normalize() {
			float ls = Length();
			// A zero vector is returned unchanged instead of dividing by zero.
			if (ls != 0) {
				x /= ls;
				y /= ls;
			}
			return this;
		}
		
		//** Clone function
		public Vec2 Clone() {
			return new Vec2(x, y);
		}
		
		//** Set coordinates to new values
		public void SetXY(float px, float py)
		{
			x = px;
			y = py;
		}

		//** Set coordinates to those of another vector
		public void SetXY(Vec2 copyvec)
		{
			x = copyvec.x;
			y = copyvec.y;
		}
		
		//** Set vector angle to <angle> radians
		public Vec2 SetAngleRadians(float rad)
		{
			// The length is read before the direction is replaced, so the magnitude is kept: (0,5)
			// set to 0 radians becomes (5,0).
			float length = Length();
			SetXY(GetUnitVectorRadians(rad));
			Scale(length);
			return this;
		}
		
		//** Set vector angle to <angle> degrees
		public Vec2 SetAngleDegrees(float deg)
		{
			return SetAngleRadians(Deg2Rad(deg));
		}
		
		//** Get vector angle in radians
		public float GetAngleRadians()
		{
			return (float)Math.Atan2(y, x);
		}
		
		//** Get vector angle in degrees
		public float GetAngleDegrees()
		{
			return Rad2Deg(GetAngleRadians());
		}
		
		//** Rotate vector by angle in radians
		public Vec2 RotateRadians(float angle)
		{
			float sin = (float)Math.Sin(angle);
			float cos = (float)Math.Cos(angle);
			// The old x is held in preX because the new y still needs it; (1,0) rotated by π/2
			// becomes about (0,1).
			float preX = x * cos - y * sin;
			y = x * sin + y * cos;
			x = preX;
			return this;
		}
		
		//** Rotate vector by angle in degrees
		public Vec2 RotateDegrees(float angle) {
			return RotateRadians(Deg2Rad(angle));
		}
		
		//** Rotate around origin point by angle in radians
		public Vec2 RotateAroundRadians(Vec2 origin, float angle)
		{
			// Shifts the point so origin is at zero, rotates it there and shifts it back.
			Subtract(origin);
			RotateRadians(angle);
			Add(origin);
			return this;
		}
		
		//** Rotate around origin point by angle in degrees
		public Vec2 RotateAroundDegrees(Vec2 origin, float angle)
		{
			return RotateAroundRadians(origin, Deg2Rad(angle));
		}
		
		//** Return normal vector
		public Vec2 Normal(bool normalize = true)
		{
			// Rotates a quarter turn: (2,0) gives (0,2), which normalizes to (0,1); ReverseNormal
			// gives the opposite direction.
			Vec2 res = new Vec2(-y, x);
			return normalize ? res.Normalize() : res;
		}

		//** Return reversed normal vector
		public Vec2 ReverseNormal(bool normalize = true)
		{
			Vec2 res = new Vec2(y, -x);
			return normalize ? res.Normalize() : res;
		}
		
		//** Return result of dot production operation
		public float Dot(Vec2 other) {
			return x * other.x + y * other.y;
		}

		//** Reflect on other vector (mirror), thought of as the normal vector of a mirror plane through origin
		//** Using cor (coefficient of restitution), you can control energy loss during reflection
		public Vec2 Reflect(Vec2 other, float COR = 1) {
			// Computes v − (1 + COR)(v·n)n, which is a true mirror only when other has length 1.
			// With v (3,−4) and n (0,1), COR 1 gives (3,4) and COR 0.5 gives (3,2).
			Subtract(other.Clone().Scale((Dot(other) * (1 + COR))));
			return this;
		}
		
		//** Returns shortest distance to line
		public float DistanceToLine (Vec2 linestart, Vec2 normalizedlinedirection) {
			// Returns a signed distance along the line's left normal. Start (0,0), direction (1,0)
			// and point (5,3) give 3, and a point below the line gives a negative value. The
			// direction must have length 1.
			Vec2 normalvector=new Vec2(-normalizedlinedirection.y,normalizedlinedirection.x);
			return normalvector.Dot(Clone().Subtract(linestart));
		}

		//** Returns this vector projected onto line
		public Vec2 ProjectOntoLine (Vec2 linestart, Vec2 normalizedlinedirection) {
			// Adds to linestart the direction scaled by the point's offset along it: (5,3)
			// projected onto the x axis gives (5,0).
			return normalizedlinedirection.Clone().Scale(normalizedlinedirection.Dot(Clone().Subtract(linestart))).Add(linestart);
		}

		//** static convenience function to get intersection of two lines, can silently fail in case of parallel lines
		public static Vec2 LineLineIntersection (Vec2 line1start, Vec2 line1direction, Vec2 line2start, Vec2 line2direction) {
			Vec2 normalvector2=line2direction.Normal(true);
			float dist2=normalvector2.Dot(line2start.Clone().Subtract(line1start));
			float upsilon=normalvector2.Dot(line1direction);
			if (upsilon!=0)
				return line1direction.Clone().Scale(dist2/upsilon).Add(line1start); //point of intersection
			else
				return null;
		}

		//** Check if vector is between two other vectors (including equal to).
		public bool LiesBetween (Vec2 point1, Vec2 point2, float tolerance = 0.01f) {
			Vec2 linedirection = point2.Clone().Subtract(point1);
			// Compares only positions along the segment, with the tolerance applied to dot
			// products. Between (0,0) and (4,0), the point (2,5) counts as lying between, while
			// (5,0) does not.
			return ((this.Clone().Subtract(point1)).Dot(linedirection) >= -tolerance) && ((this.Clone().Subtract(point2)).Dot(linedirection) <= tolerance);
		}

		//** Static convenience functions
		
		//** Convert degrees to radians
		public static float Deg2Rad(float deg) {
			// The arithmetic runs in double and is narrowed to float.
			return (float)(deg/180*Math.PI);
		}

		//** Convert radians to degrees
		public static float Rad2Deg(float rad) {
			return (float)(rad/Math.PI*180);
		}

		//** Create a vector by angle in radians
		public static Vec2 GetUnitVectorRadians(float rad) {
			return new Vec2((float)Math.Cos(rad),(float)Math.Sin(rad));
		}

		//** Create a vector by angle in degrees
		public static Vec2 GetUnitVectorDegrees(float deg) {
			return Vec2.GetUnitVectorRadians(Vec2.Deg2Rad(deg));
		}

		//** Create a random, normalized vector
		public static Vec2 RandomUnitVector () {
			// The angle is uniform over [0, 2π).
			double rndangle = rnd.NextDouble() * 2 * Math.PI;
			return Vec2.GetUnitVectorRadians((float)rndangle);
		}

		//** Get number of created vectors
		public static int GetCount () {
			return count;
		}

		//** Reset counter
		public static void ResetCount () {
			count = 0;
		}

		
	}
}
