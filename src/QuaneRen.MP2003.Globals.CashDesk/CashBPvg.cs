namespace QuaneRen.MP2003.Globals.CashDesk
{
	/// <summary>
	/// Параметры кассы - картинки (имя файла в каталоге data)
	/// </summary>
	public enum CashBPvg
	{
		HallPictureBackgrnd,
		PictureName_Ext10PaymentType,
		PictureName_Ext11PaymentType,
		PictureName_Ext12PaymentType,
		PictureName_Ext13PaymentType,
		PictureName_Ext14PaymentType,
		PictureName_Ext15PaymentType,
		PictureName_Ext16PaymentType,
		PictureName_Ext17PaymentType,
		PictureName_Ext18PaymentType,
	}
}
