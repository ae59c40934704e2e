/*
 * Maps seven specific input values to fixed negative numbers and returns -1 for any other input.
 */
namespace ZalvoRo.Extensions
{
	internal sealed class SwitchTable
	{
		internal static int Map(int lwuhnw)
		{
			int result;
			switch (lwuhnw)
			{
			case 70:
				result = -5;
				break;
			case 76:
				result = -114;
				break;
			case 79:
				result = -13;
				break;
			case 82:
				result = -10;
				break;
			case 85:
				result = -26;
				break;
			case 88:
				result = -12;
				break;
			case 89:
				result = -25;
				break;
			// Covers every unlisted value, including negative inputs.
			default:
				result = -1;
				break;
			}
			return result;
		}
	}
}
