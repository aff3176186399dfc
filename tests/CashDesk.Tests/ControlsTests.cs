/*
 * Drives the cash desk's input labels directly with typed strings and checks the value each one
 * parses, including refused characters, commit flags and limits changed between inputs.
 */
using System;

using QuaneRen.Globals.Units;
using QuaneRen.MP2003.CashDesk.Globals.Forms;
using Xunit;

namespace CashDesk.Tests
{
	public class ControlsTests
	{
		[Fact]
		public void MoneyIsTypedWithEitherSeparatorUpToTheLimit()
		{
			MoneyLabel label = new MoneyLabel();
			label.MoneyValue = new Money(15000);
			// Typed one character at a time with a comma as the separator; the expected 1234 means
			// 12.34 is kept and the final 5, a third decimal, is dropped.
			foreach (char c in "12,345")
				label.AddString(c.ToString());
			Assert.Equal(1234, label.MoneyValue.DecimalAmount);
			label.MaxMoneyValue = new Money(10000);
			label.MoneyValue = null;
			Assert.Equal("", label.Text);
			// 150 is over the limit: the 0 is refused
			label.AddString("150.5");
			// With the 0 refused, 15 remains, and .5 then gives 15.50, hence 1550.
			Assert.Equal(1550, label.MoneyValue.DecimalAmount);
		}

		[Fact]
		public void WeightIsCommittedOnlyWhenComplete()
		{
			QuantityLabel label = new QuantityLabel();
			label.QuantityValue = new Quantity(1500, Quantity.QuantityTypes.Weight, Quantity.PartialTypes.Никакой);
			label.AddString("2.");
			Assert.False(label.IsCommitQuantity);
			label.AddString("25");
			Assert.True(label.IsCommitQuantity);
			Assert.Equal(2250, label.QuantityValue.Amount);
			label.QuantityValue = new Quantity(1, Quantity.QuantityTypes.Pieces, Quantity.PartialTypes.Никакой);
			label.MaxLength = 2;
			label.AddString("1,23", true);
			Assert.Equal(12, label.QuantityValue.Amount);
		}

		[Fact]
		public void DateIsCommittedWhenAValidDateIsTyped()
		{
			DateLabel label = new DateLabel();
			label.DateValue = new DateTime(2024, 3, 5);
			label.AddString("3102");
			Assert.False(label.IsCommitDate);
			label.AddString("2023");
			Assert.False(label.IsCommitDate);
			// Six backspaces cut the invalid 31022023 back to 31. Typing 0120 and then 23 makes
			// 31012023, the valid 31 January 2023 asserted below.
			label.AddString("\b\b\b\b\b\b0120");
			label.AddString("23");
			Assert.True(label.IsCommitDate);
			Assert.Equal(new DateTime(2023, 1, 31), label.DateValue);
		}
	}
}
