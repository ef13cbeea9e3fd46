/*
 * Tests the keyword-based intent scorer. It checks classification by score, where negative
 * keywords can push a category below zero, and the empty result for text that matches nothing. It
 * also covers the learn, remove and clear cycle of user-taught keywords. The learning test clears
 * learned keywords at its start and end, so keywords taught elsewhere do not change its results.
 */
using System.Linq;
using Win11EvleLixCare.Core.Modules;
using Xunit;

namespace Win11EvleLixCare.Tests
{
    public class IntentScorerTests
    {
        [Fact]
        public void ClassifiesByScoreWithNegativeKeywords()
        {
            Assert.Equal("internet_speed", IntentScorer.GetBestMatch("인터넷 속도 측정해줘").Category.CategoryId);

            // "잘", "잘되고" are negatives of internet_repair, so a working line is not a repair request.
            var candidates = IntentScorer.GetTopCandidates("인터넷 잘 되고 있어", 30);
            // With the repair category suppressed, the speed category ranks first among the
            // candidates.
            Assert.Equal("internet_speed", candidates[0].Category.CategoryId);
            Assert.DoesNotContain(candidates, c => c.Category.CategoryId == "internet_repair");
            // GetTopCandidates keeps only positive scores, while ScoreAllCategories, checked next,
            // still reports every category, with the repair one below zero here.
            Assert.All(candidates, c => Assert.True(c.Score > 0));
            Assert.True(IntentScorer.ScoreAllCategories("인터넷 잘 되고 있어").Single(r => r.Category.CategoryId == "internet_repair").Score < 0);
        }

        [Fact]
        public void UnmatchedRequestHasNoCategory()
        {
            var best = IntentScorer.GetBestMatch("qzx 뷁뷁");
            // A request with no match gives a zero score and a null Category rather than a
            // fallback category.
            Assert.Equal(0, best.Score);
            Assert.Null(best.Category);
            Assert.Empty(IntentScorer.GetTopCandidates("qzx 뷁뷁", 5));
        }

        [Fact]
        public void LearnsForgetsAndResetsKeywords()
        {
            IntentScorer.ClearAllLearnedKeywords();
            // An empty keyword would match every query, so it is not learned.
            Assert.StartsWith("학습 실패", IntentScorer.LearnKeyword("  ", "printer_spooler"));
            // Before learning, the made-up word matches no category, so the match two lines down
            // comes from the learned keyword alone.
            Assert.Null(IntentScorer.GetBestMatch("뿌잉뿌잉 해줘").Category);

            // The padded keyword still matches afterward, so the spaces around it play no part in
            // matching.
            Assert.StartsWith("학습 완료", IntentScorer.LearnKeyword(" 뿌잉뿌잉 ", "printer_spooler"));
            Assert.Equal("printer_spooler", IntentScorer.GetBestMatch("뿌잉뿌잉 해줘").Category.CategoryId);

            // A part of the DisplayName ("IP 주소 조회") names the category too, case-insensitively.
            IntentScorer.LearnKeyword("꽁냥", "ip 주소");
            Assert.Equal("ip_info", IntentScorer.GetBestMatch("꽁냥꽁냥").Category.CategoryId);

            // An unknown target is refused and nothing is stored, as the next line checks.
            Assert.Contains("매핑할 대상을 찾지 못했습니다", IntentScorer.LearnKeyword("둠칫", "없는카테고리"));
            Assert.DoesNotContain(IntentScorer.LoadLearnedKeywords().Keywords, k => k.Keyword == "둠칫");

            Assert.StartsWith("삭제 완료", IntentScorer.RemoveLearnedKeyword("뿌잉뿌잉"));
            Assert.Null(IntentScorer.GetBestMatch("뿌잉뿌잉 해줘").Category);
            // Removing the same keyword a second time fails, since it is already gone.
            Assert.StartsWith("삭제 실패", IntentScorer.RemoveLearnedKeyword("뿌잉뿌잉"));

            IntentScorer.ClearAllLearnedKeywords();
            Assert.Empty(IntentScorer.LoadLearnedKeywords().Keywords);
            Assert.Null(IntentScorer.GetBestMatch("꽁냥꽁냥").Category);
        }
    }
}
