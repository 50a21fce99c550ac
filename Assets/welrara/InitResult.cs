/*
 * Result carrying the starting symbol matrix; ToString embeds the matrix's serialized form.
 */
namespace welrara
{
	public class InitResult : Result
	{
	
		public Matrix matrix;
	
		public InitResult(Matrix matrix) : base("InitResult") {
			this.matrix = matrix;
		}

		
		public override string ToString ()
		{
			return string.Format("[InitResult: matrix={0}", matrix);
		}
	}
}
