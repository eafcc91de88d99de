// This static class does the color interpolation, allowing you to mix two colors by some value
class ColorLerp
{
	public static uint InterpolateColor(uint color1, uint color2, float weight1){
		uint res = 0;
		for (int i = 0; i < 4; i++) { // For all four bytes: part of RGB and the Alpha channel
			uint b1 = (color1>>(i*8))&255;
			uint b2 = (color2>>(i*8))&255;
			uint b3 = (uint)(b1*weight1+b2*(1-weight1));
			res += (b3<<(i*8));
		}
		return res;
	}
}
