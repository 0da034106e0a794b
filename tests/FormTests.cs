/*
 * Drives the garage feedback form from the splash screen through Play, with a SponsorService
 * created and disposed around each test whose Answers list holds every form the game sends. The
 * tests check three things. The first answered form pays its cash reward once and writes it to the
 * progress file. Closing the form or asking it to stop sends nothing. Untouched fields go out as
 * empty answers rather than their hint text.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class FormTests
{
	/// <summary>
	/// Goes through the splash screen as a launch would; the scene check makes a broken start fail
	/// here instead of in a later, less telling assertion.
	/// </summary>
	static Play ToGarage()
	{
		Play play = new Play();
		play.Start("Splash", "wait 12", "click ContinueLabel", "wait 3");
		Assert.Equal(CONST.GARAGE_SCENE, Application.loadedLevelName);
		return play;
	}

	[Fact]
	public void AnswerTheFormOnceForTheReward()
	{
		using (SponsorService service = new SponsorService())
		{
			Play play = ToGarage();
			play.Run("click BtnInputForm", "wait 1");
			// While InputFormCompleted is 0 the text offers a reward; the second opening below
			// checks the other wording, shown once the form has paid.
			Assert.StartsWith("Please take a moment to send us some feedback and earn", Play.Text("FeedbackLabel"));
			Assert.Equal("1. What did you like most about the game?", Play.Text("QuestionLabel1"));
			Assert.Equal("2. What would you change?", Play.Text("QuestionLabel2"));

			play.Run("type NameInput Ann Driver", "type EmailInput ann@example.com", "type QuestionInput1 The trucks",
				"type QuestionInput2 More levels", "click SubmitBtn", "wait 1");
			// One submit yields exactly one entry, a JSON text in which each question is an object
			// with Ordinal, Text and Answer; the name field is ordinal 1.
			Assert.Single(service.Answers);
			Assert.Contains("{\"Ordinal\":1,\"Text\":\"Your name\",\"Answer\":\"Ann Driver\"}", service.Answers[0]);
			Assert.Contains("\"Answer\":\"ann@example.com\"", service.Answers[0]);
			Assert.Contains("\"Answer\":\"The trucks\"", service.Answers[0]);
			Assert.Contains("\"Answer\":\"More levels\"", service.Answers[0]);
			Assert.Equal(1f, Play.Get<UIPanel>("SubmitSuccess").alpha);
			Assert.Contains("Input Form Submitted", FlurryAndroid.events);
			// Fresh progress starts at 0 cash, so the balance equals the reward alone; both it and
			// the completed flag must also reach the XML file, not just memory.
			Assert.Equal(15000, GameDataController.instance.UserCashBalance);
			Assert.Equal(1, GameDataController.instance.InputFormCompleted);
			string xml = File.ReadAllText(Path.Combine(play.Data, "rigRacinUserProgress.xml"));
			Assert.Contains("<cashBalance>15000</cashBalance>", xml);
			Assert.Contains("<inputFormCompleted>1</inputFormCompleted>", xml);
			play.Run("wait 3");
			// After the success panel shows, the form removes itself within 3 seconds without a
			// close click.
			Assert.Null(Play.Find("PanelInputForm"));

			play.Run("click BtnInputForm", "wait 1");
			Assert.StartsWith("Please take a moment to send us some feedback. Your opinion", Play.Text("FeedbackLabel"));
			// a second tap during the submit fade sends nothing more
			play.Run("click SubmitBtn", "click SubmitBtn", "wait 3");
			// The repeat form is still sent, exactly once despite two taps, but pays nothing: the
			// balance stays at 15000.
			Assert.Equal(2, service.Answers.Count);
			Assert.Equal(15000, GameDataController.instance.UserCashBalance);
		}
	}

	[Fact]
	public void StopAskingAndClose()
	{
		using (SponsorService service = new SponsorService())
		{
			Play play = ToGarage();
			play.Run("click BtnInputForm", "wait 1", "click FormCloseBtn", "wait 1");
			// Closing hides the form but leaves InputFormCompleted at 0, so a later answer could
			// still earn the reward; StopAskingBtn sets it to 1 with no cash and no answer sent.
			Assert.Null(Play.Find("PanelInputForm"));
			Assert.Equal(0, GameDataController.instance.InputFormCompleted);

			play.Run("click BtnInputForm", "wait 1", "click StopAskingBtn", "wait 1");
			Assert.Null(Play.Find("PanelInputForm"));
			Assert.Equal(1, GameDataController.instance.InputFormCompleted);
			Assert.Equal(0, GameDataController.instance.UserCashBalance);
			Assert.Empty(service.Answers);
		}
	}

	[Fact]
	public void UntouchedFieldsSendNoAnswer()
	{
		using (SponsorService service = new SponsorService())
		{
			Play play = ToGarage();
			play.Run("click BtnInputForm", "wait 1", "type QuestionInput1 Fun", "click SubmitBtn", "wait 1");
			Assert.Contains("{\"Ordinal\":1,\"Text\":\"Your name\",\"Answer\":\"\"}", service.Answers[0]);
			// An untouched name field is sent as an empty string, never as its "Tap here" hint
			// text.
			Assert.DoesNotContain("Tap here", service.Answers[0]);
			Assert.Contains("\"Answer\":\"Fun\"", service.Answers[0]);
		}
	}
}
