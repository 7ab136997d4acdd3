/*
 * Declares a way to store and read back the current mnemonic preference.
 */
using IHS.DataInsight.Database.Edx.Contracts;
namespace Magellan.EViews {

	public interface IEdxContextAccessor {
		void SetMnemonicPreference(MnemonicPreference mnemonicPreference);
		MnemonicPreference GetMnemonicPreference();
	}
}
