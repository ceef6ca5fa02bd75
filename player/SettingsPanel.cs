/*
 * Attaches a SettingsMenuOperations to the given panel, builds the panel's texts, buttons,
 * toggles, sliders and three sub-panels under it, and wires each control to a method of that
 * component. The component gets the menu object, the car-select operations and the built controls
 * through its fields. Both toggles share one handler, as do all three sliders.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings panel, shared by the main menu and the game's pause panel: units, steering,
/// graphics (its panel shown only in the menu), music and sound toggles and sliders, sensitivity,
/// the language list, the restart prompt and the confirm dialog for HIGH graphics.
/// </summary>
public static class SettingsPanel
{
	/// <summary>
	/// The position of a name here is the index that its button passes to languageSelection, so
	/// reordering the list changes which language a button selects.
	/// </summary>
	static string[] languages = {
		"English", "Arabic", "Czech", "Dutch", "French", "German", "Greek", "Hebrew", "Hungarian", "Indonesian", "Italian",
		"Japanese", "Korean", "Polish", "Portuguse", "Romanian", "Russian", "Spanish", "Swedish", "Thai", "Vietnamese", "Tagalog", "Turkish"
	};

	public static SettingsMenuOperations Create(GameObject panel, GameObject mainMenuObj, SelectCarMenuOperations selectCarOps)
	{
		Transform p = panel.transform;
		SettingsMenuOperations s = panel.AddComponent<SettingsMenuOperations>();
		s.mainMenuObj = mainMenuObj;
		s.selectCarMenuOps = selectCarOps;
		s.meterValueText = Build.Text("MeterValue", p, "");
		Build.Button("ChangeMeter", p, () => s.changeMeter(1));
		s.steeringValueText = Build.Text("SteeringValue", p, "");
		Build.Button("ChangeSteering", p, () => s.changeSteering(1));
		s.gfxPanel = Build.Obj("GfxPanel", p);
		s.gfxValueText = Build.Text("GfxValue", s.gfxPanel.transform, "");
		Build.Button("GfxPrev", s.gfxPanel.transform, () => s.changeGfx(0));
		Build.Button("GfxNext", s.gfxPanel.transform, () => s.changeGfx(1));

		s.musicBtn = Build.Toggle("MusicToggle", p);
		s.soundBtn = Build.Toggle("SoundToggle", p);
		// The new value v is dropped, so the handler gets no argument from either toggle.
		s.musicBtn.onValueChanged.AddListener(v => s.toggleButtonValuesChanged());
		s.soundBtn.onValueChanged.AddListener(v => s.toggleButtonValuesChanged());
		s.musicSlider = Build.Slider("MusicSlider", p);
		s.soundSlider = Build.Slider("SoundSlider", p);
		s.tiltSens = Build.Obj("Sensitivity", p);
		s.tiltSlider = Build.Slider("SensitivitySlider", s.tiltSens.transform);
		// Only the sensitivity slider's upper bound is changed here; the music and sound sliders
		// keep whatever range Build.Slider gives them.
		s.tiltSlider.maxValue = 5f;
		s.musicSlider.onValueChanged.AddListener(v => s.sliderValuesChanged());
		s.soundSlider.onValueChanged.AddListener(v => s.sliderValuesChanged());
		s.tiltSlider.onValueChanged.AddListener(v => s.sliderValuesChanged());

		Build.Button("Language", p, s.openLanguagePanel);
		Build.Button("SettingsSave", p, s.saveQuery);

		s.languagePanel = Build.Panel("LanguagePanel", p, true, true);
		for (int i = 0; i < languages.Length; i++) {
			// A fresh copy per pass gives each lambda its own index. Capturing i instead would
			// hand every button the loop's final value, languages.Length (23), which is past the
			// list's end.
			int index = i;
			Build.Button("Lang_" + languages[i], s.languagePanel.transform, () => s.languageSelection(index));
		}
		Build.Button("LanguageClose", s.languagePanel.transform, s.closeLanguagePanel);

		s.restartMessagePanel = Build.Panel("RestartPanel", p, true, true);
		Build.Text("RestartMessage", s.restartMessagePanel.transform, "Restart the game to change the language.");
		Build.Button("RestartNow", s.restartMessagePanel.transform, s.restartApplication);
		Build.Button("RestartLater", s.restartMessagePanel.transform, s.closeRestartPanel);

		s.closeDialogObj = Build.Panel("GfxConfirmDialog", p, true, true);
		Build.Text("GfxConfirmMessage", s.closeDialogObj.transform, "High graphics may slow the game down. Save?");
		Build.Button("GfxConfirm", s.closeDialogObj.transform, s.save);
		Build.Button("GfxCancel", s.closeDialogObj.transform, s.closeDialog);
		return s;
	}
}
