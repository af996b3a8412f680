/*
 * Drives the built game through Play with scripted command lists to check the interview
 * conversation, its scoring, the feedback and advice screens, and the accident screen. Frames are
 * read back in printed order with At and Next, or by their last occurrence with Frame. Interview
 * builds the walk to the interview trigger, presses Action there, and then appends the caller's
 * commands. The last check skips the game and builds a ConvoManager directly to see how
 * GetTheMaxScoreElement breaks ties.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 21-23: the interview, its feedback and the accident, through the start.</summary>
public class ConversationTests
{
    /// <summary>
    /// params lets a caller pass no further commands, which leaves only the walk and the single
    /// Action press.
    /// </summary>
    static string[] Interview(params string[] then)
    {
        return WorldTests.Walk("InterviewTrigger", WorldTests.Everything).Concat(new[] { "press Action" }).Concat(then).ToArray();
    }

    static string[] Presses(int n) { return Enumerable.Repeat("press Action", n).ToArray(); }

    [Fact]
    public void TalkingShowsTheSpeakersLineAnswersSoundsGaugeAndCameraCut()
    {
        // Next advances a shared cursor, so the frames asserted below must appear in this order:
        // the trigger, the greeting, the question, then each answer move.
        Play p = Play.Run(Interview("press Action", "press Left", "press Right", "press Left", "press Action"));
        Assert.Contains("\nSpeak\n", p.At("InterviewTrigger"));
        string hello = p.Next("press Action");
        Assert.Contains("screen Conversation", hello);
        Assert.Contains("Hello and welcome! I am Deirdre, and this is my colleague Conor. (colour RGBA(1.00, 0.70, 0.90, 1.00))", hello);
        Assert.Contains("camera at (1.92, 1.60, 0.05)", hello);
        string question = p.Next("press Action");
        Assert.Contains("Audio: SoundsIrish plays q1", question);
        // The highlighted answer sits between the [<] and [>] markers. Left then Right comes back
        // to it, and the final Left picks the informal answer, which Action submits and which is
        // judged Bad.
        Assert.Contains("[<]\nMy name is on my CV. Nice to meet you, Deirdre and Conor.\n[>]", question);
        Assert.Contains("box: Feeling Terrified", question);
        Assert.Contains("Hiya lads, what's the story?", p.Next("press Left"));
        Assert.Contains("My name is on my CV.", p.Next("press Right"));
        p.Next("press Left");
        string answered = p.Next("press Action");
        Assert.Contains("Audio: SoundCube2 plays Bad", answered);
        Assert.Contains("- You should not be too informal", answered);
        Assert.Contains("SubTask: Introduce yourself complete", answered);
        Assert.Contains("Conor smiles and shakes your hand.", answered);
    }

    [Fact]
    public void FeedbackCountsTasksAndQuizAndTheAdviceSummaryCountsTheLastAnswer()
    {
        // The accident comes first, so the interview runs in the level reloaded after Continue.
        // After the interview, the path visits both feedback screens, returns to the first-run
        // screen and starts a new game.
        Play p = Play.Run(Play.IntoGame.Concat(new[] { "accident You tripped over a cable.", "click Continue", "wait 1" }).Concat(Interview(new[] { "press Show Map" }.Concat(Presses(17))
            .Concat(new[] { "press Right", "press Action", "press Action", "wait 5", "click Advice", "click Feedback", "press Action", "click FlagIreland", "click Single Player", "click Continue", "click Start", "wait 10" })
            .ToArray())).ToArray());
        Assert.Contains("screen Conversation", p.Frame("press Show Map"));
        Assert.Contains("Audio: SoundCube3 plays Average", p.Output);
        string feedback = p.Frame("wait 5");
        Assert.Contains("screen Feedback", feedback);
        Assert.Contains("Well you completed 3 out of a possible 3", feedback);
        // Feedback reports 26 while Advice reports 27 of 28. As the name says, the advice summary
        // counts the last answer.
        Assert.Contains("Well done you scored 26 in the Interview", feedback);
        Assert.Contains("And answered 13 out of 14 correctly", feedback);
        string advice = p.Frame("click Advice");
        Assert.Contains("screen FeedbackVelnefen", advice);
        Assert.Contains("You scored 27 out of 28.", advice);
        Assert.Contains("You did really well in the interview!", advice);
        Assert.Contains("screen Feedback", p.Frame("click Feedback"));
        Assert.Contains("screen FirstRun", p.Frame("press Action"));
        Assert.Contains("screen CustomisePlayer", p.Frame("click Single Player"));
        // Exactly one match each is required, because a second ending, alert or poster event would
        // mean a handler ran twice.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(p.Output, "Ending Game"));
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(p.Output, "Calling Alert"));
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(p.Output, "Interaction Active Event: TransportPoster : True"));
        // The Advice screen's own line and the map's, and none from the screens the reload destroyed.
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(p.Output, "Event Screen Updated to: FeedbackVelnefen").Count);
        Assert.Matches(@"View the posters\n" + WorldTests.AtASpawnPoint, p.Frame("wait 10"));
    }

    [Fact]
    public void WithoutTheInterviewTaskTheConversationStartsAtItsFirstElementAndEnds()
    {
        Dictionary<string, string[]> early = new Dictionary<string, string[]>(WorldTests.Everything);
        early.Remove("MapPickup");
        // Without MapPickup on the route, the interview task is never reached, so the conversation
        // opens at its first element and the second Action press returns to GamePlay.
        Play p = Play.Run(WorldTests.Walk("InterviewTrigger", early).Concat(new[] { "press Action", "press Action" }).ToArray());
        p.At("InterviewTrigger");
        string first = p.Next("press Action");
        Assert.Contains("No start node found!", first);
        Assert.Contains("We are not quite ready for you.", first);
        Assert.Contains("screen GamePlay", p.Next("press Action"));
    }

    [Fact]
    public void AnAccidentStopsTimeOnItsScreenAndContinueReloadsTheLevel()
    {
        Play p = Play.Run(Play.IntoGame[0], Play.IntoGame[1], Play.IntoGame[2], Play.IntoGame[3], "accident You tripped over a cable.", "press Pause", "press Show Map", "wait 10",
            "click Continue", "wait 1", "click FlagIreland", "click Single Player");
        string accident = p.Frame("accident");
        Assert.Contains("screen Accident", accident);
        Assert.Contains("== Job interview ==", accident);
        Assert.Contains("You tripped over a cable.", accident);
        // The clock value printed on the accident frame must reappear unchanged after ten waits,
        // which shows that time stood still on that screen.
        string time = System.Text.RegularExpressions.Regex.Match(accident, @"time [0-9.]+").Value;
        Assert.Contains(time + " | screen Accident", p.Frame("wait 10"));
        Assert.Contains("screen FirstRun", p.Frame("wait 1"));
        Assert.Contains("screen CustomisePlayer", p.Frame("click Single Player"));
    }

    [Fact]
    public void TheQuizsBestAnswerIsTheFirstWithTheHighestWeight()
    {
        ConvoManager convo = null;
        Engine.BuildPrefab(() => { GameObject go = new GameObject("convo"); convo = go.AddComponent<ConvoManager>(); return go; });
        Element element = new Element { Answers = new List<Answer> {
            new Answer { AnswerId = "a", AnswerWeighting = 1 }, new Answer { AnswerId = "b", AnswerWeighting = 2 }, new Answer { AnswerId = "c", AnswerWeighting = 2 } } };
        // With weights 1, 2, 2, b beats the equally weighted c that follows it, so a tie keeps the
        // earlier answer. With every weight set to 0, the first answer, a, wins.
        Assert.Equal("b", convo.GetTheMaxScoreElement(element).AnswerId);
        element.Answers.ForEach(a => a.AnswerWeighting = 0);
        Assert.Equal("a", convo.GetTheMaxScoreElement(element).AnswerId);
    }
}
