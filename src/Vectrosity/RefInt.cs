/*
 * Wraps an int in a class so it can be shared by reference.
 */
namespace Vectrosity
{
	public class RefInt {
		
		public int i;
		
		public RefInt (int value) {
			i = value;
		}
	}
}
