// Stand-in for FastReport's zoom modes of its preview (FastReport ActiveX).
namespace FastReport
{
	public enum frxZoomMode
	{
		zmDefault,
		zmWholePage,
		zmPageWidth,
		zmManyPages
	}
}
