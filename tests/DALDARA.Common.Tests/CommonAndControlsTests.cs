using System;
using System.Windows.Forms;
using DALDARA.Common.Operations;
using DALDARA.Controls;
using DALDARA.Controls.ChipToolsEventArgs;
using DALDARA.Data.Entities.Utils.UtilPcmFunction.Result;
using Xunit;

namespace DALDARA.Common.Tests
{
	public class OperationTests
	{
		[Fact]
		public void TextsFollowTheGender()
		{
			Assert.Equal("Загрузка выполнена", Operation.Female("Загрузка").OnSuccessText);
			Assert.Equal("ОШИБКА: Импорт не выполнен", Operation.Male("Импорт").OnFailText);
			Assert.Equal("Копирование отменено", Operation.Other("Копирование").OnCancelText);
			Assert.Equal("Импорт...", Operation.Male("Импорт").OnStartText);
			// A name that is only whitespace is refused.
			Assert.Throws<ArgumentNullException>(() => Operation.Male(" "));
		}
	}

	public class IdentificationAndMoveFunctionApplierTests
	{
		/// <summary>
		/// Both results are given as true.
		/// </summary>
		private static ParameterResult[] Results(string a, string b) =>
			new[] { new ParameterResult("VIN", a, true), new ParameterResult("SW", b, true) };

		[Fact]
		public void ApplyIsEnabledOnlyWhenBothColumnsMatch()
		{
			using (var applier = new IdentificationAndMoveFunctionApplier())
			{
				var applyButton = applier.Controls.Find("applyButton", true)[0];

				applier.SetParameterResults(DumpTypes.Original, Results("1", "2"));
				// With only the original column filled, Apply stays off.
				Assert.False(applyButton.Enabled);

				applier.SetParameterResults(DumpTypes.Modified, Results("1", "2"));
				// Both columns hold equal values, so Apply turns on.
				Assert.True(applyButton.Enabled);

				// A new original clears the modified column, so Apply is off again.
				applier.SetParameterResults(DumpTypes.Original, Results("1", "3"));
				Assert.False(applyButton.Enabled);
			}
		}
	}
}
