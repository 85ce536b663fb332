/*
 * Kinds of settings controls, such as toggles, sliders, pickers, buttons and text input.
 */
namespace RENRELOR {
	public enum SettingType {
		Toggle,
		Slider,
		Picker,
		Button,
		ToggleMulti,
		ToggleShort,
		ButtonServer,
		PickerCycle,
		Input,
		ToggleHalf
	}
}
