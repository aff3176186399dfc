/*
 * Keys of string cash desk settings: card names for extended payment types 10 through 18, plus one
 * named VirtualKeyboard.
 */
namespace QuaneRen.MP2003.Globals.CashDesk
{
	/// <summary>
	/// Строковые параметры кассы
	/// </summary>
	public enum CashSPvg
	{
		CardName_Ext10PaymentType,
		CardName_Ext11PaymentType,
		CardName_Ext12PaymentType,
		CardName_Ext13PaymentType,
		CardName_Ext14PaymentType,
		CardName_Ext15PaymentType,
		CardName_Ext16PaymentType,
		CardName_Ext17PaymentType,
		CardName_Ext18PaymentType,
		VirtualKeyboard,
	}
}
