/*
 * Seeds the Facebook Graph with the local player, three friends and their scores, then builds the
 * leaderboard row and the share, challenge and meme popups. The challenge and meme popups go
 * through EndPopup and then Card. Card adds the captions, the screenshot area, one image per shark
 * from GameManager and the post, next, previous and close buttons. Captions builds the popups'
 * non-public StringPair arrays by reflection, from pairs of lines.
 */
using System;
using Facebook.Unity.StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Assets
    {
        /// <summary>
        /// The Facebook popups (challenge card, meme card, share result), the leaderboard row, and the
        /// Facebook stand-in's people: the local player and a few friends with scores.
        /// </summary>
        static partial void RegisterFacebook()
        {
            Graph.AddUser(Graph.LocalUserId, "Sam");
            string[] friends = { "Bea", "Cal", "Dee" };
            for (int i = 0; i < friends.Length; i++)
            {
                // Friend ids are the fixed prefix plus the index, so they end in 0, 1 and 2, and
                // scores fall by 600 per friend: 1500, 900 and 300.
                string id = "10000000000010" + i;
                Graph.AddUser(id, friends[i]);
                Graph.AddFriend(Graph.LocalUserId, id);
                Graph.SetScore(id, 1500 - 600 * i);
            }

            // The prefab row gets the Challenge button; Row is public and takes aChallenge, so
            // rows built elsewhere can leave it out.
            Row(Build.Prefab<LeaderboardPosition>("UI/LeaderboardPosition"), true);

            ShareCompleteUI share = EndPopup<ShareCompleteUI>("UI/ShareCompleteUI");
            Build.Set(share, "successMessage", Build.Text("Success", share.transform, "Shared to Facebook!").gameObject,
                "failMessage", Build.Text("Failure", share.transform, "Could not share to Facebook.").gameObject);
            // The OK button calls OnReset on the share popup.
            Build.Button("ShareOK", share.transform, share.OnReset);

            ChallengeFriendUI challenge = EndPopup<ChallengeFriendUI>("UI/ChallengeFriendUI");
            // The challenge card's close button calls only OnReset.
            Card(challenge, "Challenge", challenge.PostToFacebook, challenge.NextMeme, challenge.PreviousMeme, challenge.OnReset);
            // Four lines give two caption pairs for each list.
            Build.Set(challenge, "higherScoreMemes", Captions<ChallengeFriendUI>("Out of my way", "Top of the food chain", "Smell that?", "It's my winning streak"),
                "lowerScoreMemes", Captions<ChallengeFriendUI>("Enjoy the lead", "I'm right behind you", "You got lucky", "Next time you're lunch"));
            foreach (string field in new[] { "playerScoreText", "playerNameText", "friendScoreText", "friendNameText" })
            {
                // Each text child is named after the field it fills, for example a child named
                // playerScoreText.
                Build.Set(challenge, field, Build.Text(field, challenge.transform));
            }
            Build.Set(challenge, "friendImage", Build.Image("Friend Picture", challenge.transform));

            MemeGeneratorUI meme = EndPopup<MemeGeneratorUI>("UI/MemeGeneratorUI");
            // The meme card's close button calls ReenablePauseScreen and then OnReset, in that
            // order.
            Card(meme, "Meme", meme.PostToFacebook, meme.NextMeme, meme.PreviousMeme, meme.ReenablePauseScreen, meme.OnReset);
            GameObject[] stars = new GameObject[3];
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i] = Build.Image("Star " + (i + 1), meme.transform).gameObject;
            }
            // Six lines give three caption pairs.
            Build.Set(meme, "scoreText", Build.Text("Meme Score", meme.transform), "stars", stars,
                "memes", Captions<MemeGeneratorUI>("Just keep swimming", "Straight to the buffet", "Fin-tastic", "Nothing can stop me", "Who's hungry?", "Everyone"));
        }

        /// <summary>
        /// The row's four named children; rows of the board also get a Challenge button.
        /// </summary>
        public static LeaderboardPosition Row(LeaderboardPosition aRow, bool aChallenge)
        {
            Build.Text("Position Number", aRow.transform);
            Build.Text("Position Name", aRow.transform);
            Build.Image("Position Profile Pic", aRow.transform);
            Build.Text("Position Score", aRow.transform);
            if (aChallenge)
            {
                // The button calls ChallengeFriend on the row itself.
                Build.Button("Challenge", aRow.transform, aRow.ChallengeFriend);
            }
            return aRow;
        }

        /// <summary>
        /// The captioned card: captions, the area the screenshot takes, one picture per shark, and the
        /// post, next, previous and close buttons (the close button calls each of aClose).
        /// </summary>
        static void Card(BasePopupUI aCard, string aName, UnityEngine.Events.UnityAction aPost, UnityEngine.Events.UnityAction aNext, UnityEngine.Events.UnityAction aPrevious, params UnityEngine.Events.UnityAction[] aClose)
        {
            // The card area is an 8 by 4.5 RectTransform that parents both captions and the shark
            // images, and it is also the screenshot bounds.
            RectTransform bounds = Build.Object(aName + " Card", aCard.transform).AddComponent<RectTransform>();
            bounds.sizeDelta = new Vector2(8f, 4.5f);
            DalreLia.Runner.SharkData[] sharks = Resources.Load<GameManager>("GameManager").Sharks;
            Build.Set(aCard, "topText", Build.Text("Top Caption", bounds), "bottomText", Build.Text("Bottom Caption", bounds), "screenShotBounds", bounds,
                "sharkImages", Array.ConvertAll(sharks, s => Build.Image(s.ID, bounds).gameObject));
            Build.Button("Post" + aName, aCard.transform, aPost);
            Build.Button("Next" + aName, aCard.transform, aNext);
            Build.Button("Previous" + aName, aCard.transform, aPrevious);
            // Close gets no listener of its own; each call in aClose is added as a persistent
            // listener in the given order.
            Button close = Build.Button("Close" + aName, aCard.transform);
            foreach (UnityEngine.Events.UnityAction call in aClose)
            {
                UnityEditor.Events.UnityEventTools.AddPersistentListener(close.onClick, call);
            }
        }

        /// <summary>
        /// The card's caption pairs (top line, bottom line) as its private StringPair array.
        /// </summary>
        static Array Captions<T>(params string[] aLines)
        {
            // The nested type is looked up as non-public; if it is absent, pair is null and
            // CreateInstance throws ArgumentNullException.
            Type pair = typeof(T).GetNestedType("StringPair", System.Reflection.BindingFlags.NonPublic);
            // Integer division pairs the lines, so an odd trailing line is dropped: 6 lines give 3
            // captions, and 5 would give 2.
            Array captions = Array.CreateInstance(pair, aLines.Length / 2);
            for (int i = 0; i < captions.Length; i++)
            {
                object caption = Activator.CreateInstance(pair);
                // Entries 2i and 2i+1 become textA and textB; for example, caption 1 takes entries
                // 2 and 3.
                Build.Set(caption, "textA", aLines[2 * i], "textB", aLines[2 * i + 1]);
                captions.SetValue(caption, i);
            }
            return captions;
        }
    }
}
