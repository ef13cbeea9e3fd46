/*
 * Scores a user's free-text request against a fixed set of intent categories by keyword matching,
 * and lets the user teach extra keywords that are kept in a JSON file. Each scoring call copies
 * the default categories, reads the learned-keyword file, and appends each learned keyword to its
 * category's list for its weight. It then sums the keyword weights for every category and ranks
 * the results. Learning, removal and clearing all rewrite that same file, so a change takes effect
 * on the next scoring call without any cache to reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.Json;

namespace Win11EvleLixCare.Core.Modules
{
    /// <summary>
    /// 사용자 학습 키워드 단일 항목 모델
    /// </summary>
    public class LearnedKeywordEntry
    {
        /// <summary>
        /// Stored trimmed but in the case and spacing the user typed, because CalculateScore
        /// lowercases and strips spaces at match time.
        /// </summary>
        public string Keyword { get; set; } = "";
        /// <summary>
        /// Must equal the CategoryId of a default category; GetMergedCategories skips entries whose
        /// id matches none.
        /// </summary>
        public string CategoryId { get; set; } = "";
        /// <summary>
        /// Any value of 5 or more lands in Primary, 3 or 4 in Secondary, and anything lower
        /// (including 0 or negatives) in Context. LearnKeyword always writes 5.
        /// </summary>
        public int Weight { get; set; } = 1; // 1: Context, 3: Secondary, 5: Primary
        /// <summary>
        /// Written as local time text by LearnKeyword and never read back by this code.
        /// </summary>
        public string AddedAt { get; set; } = "";
    }

    /// <summary>
    /// 사용자가 직접 학습시킨 키워드 전체 데이터 모델
    /// </summary>
    public class LearnedKeywordsData
    {
        /// <summary>
        /// Root object of the JSON file. The default serializer matches property names exactly, so
        /// the file's keys must read "Keywords", "Keyword" and so on.
        /// </summary>
        public List<LearnedKeywordEntry> Keywords { get; set; } = new();
    }

    /// <summary>
    /// 의도 분류 카테고리 고유 정의 모델
    /// </summary>
    public class IntentCategory
    {
        /// <summary>
        /// Learned entries attach to the first category with this id, so ids are expected to be
        /// unique.
        /// </summary>
        public string CategoryId { get; set; } = "";
        public string DisplayName { get; set; } = "";
        /// <summary>
        /// Each list is matched as substrings of the normalized query, not as whole words, so a
        /// short keyword also fires inside longer words.
        /// </summary>
        public List<string> PrimaryKeywords { get; set; } = new(); // 강함 (+3)
        public List<string> SecondaryKeywords { get; set; } = new(); // 보통 (+2)
        public List<string> ContextKeywords { get; set; } = new(); // 약함 (+1)
        public List<string> NegativeKeywords { get; set; } = new(); // 제한 (-2)

        /// <summary>
        /// 입력된 쿼리문이 해당 카테고리와 얼마나 일치하는지 점수를 계산합니다.
        /// </summary>
        /// <param name="query">사용자 입력 문장</param>
        /// <returns>계산된 일치 점수 (높을수록 명확한 타겟 인식)</returns>
        public int CalculateScore(string query)
        {
            // Null, empty or all-whitespace input scores 0 in every category, so GetBestMatch then
            // reports no match.
            if (string.IsNullOrWhiteSpace(query)) return 0;

            // 1. 입력을 모두 소문자로 바꾸고 공백을 제거
            string cleanQuery = query.ToLower().Replace(" ", "");
            // The score is the sum over all four lists and can go below zero. For example, "프린터 인쇄
            // 대기열 삭제" becomes "프린터인쇄대기열삭제", and printer_spooler gets 3 for "인쇄대기열", 2 for "대기열삭제",
            // and 1 each for "프린터" and "인쇄", for a total of 7.
            int score = 0;

            // 2. Primary 키워드 매칭 (+3점)
            foreach (var pk in PrimaryKeywords)
            {
                // Each keyword adds its weight at most once, however often it appears. Overlapping
                // keywords stack, so "인터넷잘되고있어" matches both internet_repair negatives "잘" and
                // "잘되고", taking that category down by 4.
                if (cleanQuery.Contains(pk.ToLower().Replace(" ", "")))
                {
                    score += 3;
                }
            }

            // 3. Secondary 키워드 매칭 (+2점)
            foreach (var sk in SecondaryKeywords)
            {
                if (cleanQuery.Contains(sk.ToLower().Replace(" ", "")))
                {
                    score += 2;
                }
            }

            // 4. Context 키워드 매칭 (+1점)
            foreach (var ck in ContextKeywords)
            {
                if (cleanQuery.Contains(ck.ToLower().Replace(" ", "")))
                {
                    score += 1;
                }
            }

            // 5. Negative 키워드 매칭 (-2점)
            foreach (var nk in NegativeKeywords)
            {
                if (cleanQuery.Contains(nk.ToLower().Replace(" ", "")))
                {
                    score -= 2;
                }
            }

            // For "인터넷 잘 되고 있어", internet_speed gets 3 from its primary "인터넷잘되고있어", while
            // internet_repair ends at -4, so the speed test ranks above repair.
            return score;
        }
    }

    /// <summary>
    /// 의도 추론 검증 점수 항목 결과 모델
    /// </summary>
    public class IntentScoreResult
    {
        /// <summary>
        /// GetBestMatch sets this to null when nothing scored above zero, so callers must check it
        /// before use.
        /// </summary>
        public IntentCategory Category { get; set; } = null!;
        public int Score { get; set; }
    }

    /// <summary>
    /// 기능별 다중 의도 키워드 기반 스코어링 추론 엔진.
    /// "빠른 진단이 아니라 '인터넷 속도 테스트'를 해줘" 등의 문맥 분별 능력을 부여합니다.
    /// </summary>
    public static class IntentScorer
    {
        /// <summary>
        /// A per-user path under the roaming application-data folder, shared by load, save, learn,
        /// remove and clear.
        /// </summary>
        private static readonly string SavePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "Win11EvleLixCare", "LearnedKeywords.json");

        // 고정 기본 카테고리 데이터
        private static List<IntentCategory> _defaultCategories = new()
        {
            new IntentCategory
            {
                // List order matters in two places. It decides tie order in ScoreAllCategories,
                // and LearnKeyword's display-name lookup takes the first match. Keywords are
                // written without spaces because queries lose their spaces before matching.
                CategoryId = "quick_repair",
                DisplayName = "빠른 진단",
                PrimaryKeywords = new List<string> { "빠른복구", "원큐", "검사", "진단" },
                SecondaryKeywords = new List<string> { "기본", "간단", "quick" },
                ContextKeywords = new List<string> { "상태", "전체", "점검" }
            },
            new IntentCategory
            {
                CategoryId = "deep_repair",
                DisplayName = "정밀 복구",
                PrimaryKeywords = new List<string> { "정밀복구", "선택", "옵션" },
                SecondaryKeywords = new List<string> { "deep", "상세", "수동" },
                ContextKeywords = new List<string> { "고급", "전문" }
            },
            new IntentCategory
            {
                CategoryId = "internet_speed",
                DisplayName = "인터넷 상태/속도 측정",
                PrimaryKeywords = new List<string> { "인터넷속도", "인터넷측정", "핑측정", "인터넷점검", "인터넷잘되고있어" },
                SecondaryKeywords = new List<string> { "속도테스트", "speed", "ping", "인터넷상태" },
                ContextKeywords = new List<string> { "다운로드", "업로드", "회선", "잘돼" }
            },
            new IntentCategory
            {
                CategoryId = "internet_repair",
                DisplayName = "네트워크/인터넷 복구",
                PrimaryKeywords = new List<string> { "인터넷안됨", "인터넷끊김", "와이파이안됨", "인터넷이안돼", "연결안됨", "인터넷이느린", "인터넷느림" },
                SecondaryKeywords = new List<string> { "dns", "먹통" },
                ContextKeywords = new List<string> { "네트워크", "접속", "고장", "수리", "복구", "해결" },
                NegativeKeywords = new List<string> { "잘", "잘되고", "점검" }
            },
            new IntentCategory
            {
                CategoryId = "disk_clean",
                DisplayName = "디스크/드라이버 다이어트",
                PrimaryKeywords = new List<string> { "용량정리", "디스크정리", "드라이버다이어트", "용량확보" },
                SecondaryKeywords = new List<string> { "용량부족", "저장소부족", "비우기" },
                ContextKeywords = new List<string> { "디스크", "하드", "ssd", "clean", "space" }
            },
            new IntentCategory
            {
                CategoryId = "disk_bench",
                DisplayName = "디스크 속도 측정",
                PrimaryKeywords = new List<string> { "디스크속도", "디스크측정", "벤치마크", "벤치" },
                SecondaryKeywords = new List<string> { "하드속도", "ssd속도" },
                ContextKeywords = new List<string> { "읽기", "쓰기", "성능" }
            },
            new IntentCategory
            {
                CategoryId = "printer_spooler",
                DisplayName = "프린터 대기열/스풀러 정리",
                PrimaryKeywords = new List<string> { "인쇄대기열", "프린터멈춤", "스풀러" },
                SecondaryKeywords = new List<string> { "인쇄꼬임", "인쇄안됨", "대기열삭제" },
                ContextKeywords = new List<string> { "프린터", "인쇄", "출력", "spool" }
            },
            new IntentCategory
            {
                CategoryId = "printer_driver",
                DisplayName = "프린터 드라이버/연결 복구",
                PrimaryKeywords = new List<string> { "프린터드라이버", "프린터인식", "프린터연결" },
                SecondaryKeywords = new List<string> { "hp", "hpclick", "장치관리자" },
                ContextKeywords = new List<string> { "기기", "설치" }
            },
            new IntentCategory
            {
                CategoryId = "bsod",
                DisplayName = "블루스크린/다운 복구",
                PrimaryKeywords = new List<string> { "블루스크린", "bsod", "파란화면" },
                SecondaryKeywords = new List<string> { "다운", "꺼짐", "crash", "팅김", "에러", "오류" },
                ContextKeywords = new List<string> { "재부팅", "이벤트", "event" }
            },
            new IntentCategory
            {
                CategoryId = "capture",
                DisplayName = "화면 캡처/클립보드 복구",
                PrimaryKeywords = new List<string> { "캡처안됨", "캡쳐안됨", "클립보드", "붙여넣기" },
                SecondaryKeywords = new List<string> { "프린트스크린", "스크린샷" },
                ContextKeywords = new List<string> { "복사", "캡처", "캡쳐", "snipping" }
            },
            new IntentCategory
            {
                CategoryId = "ip_info",
                DisplayName = "IP 주소 조회",
                PrimaryKeywords = new List<string> { "아이피", "ip주소", "내주소", "내컴퓨터주소", "아이피정보" },
                SecondaryKeywords = new List<string> { "내아이피", "아이피뭐야", "ip정보" },
                ContextKeywords = new List<string> { "네트워크", "주소", "ip" }
            },
            new IntentCategory
            {
                CategoryId = "adware_clean",
                DisplayName = "광고/애드웨어 제거",
                PrimaryKeywords = new List<string> { "광고팝업제거", "애드웨어", "악성코드", "광고제거" },
                SecondaryKeywords = new List<string> { "바이러스", "이상한창", "팝업", "그리드" },
                ContextKeywords = new List<string> { "제거", "치료", "백신", "삭제", "클린" }
            },
            new IntentCategory
            {
                CategoryId = "license_info",
                DisplayName = "PRO 라이선스 안내",
                PrimaryKeywords = new List<string> { "라이선스", "pro", "결제", "후원" },
                SecondaryKeywords = new List<string> { "유료", "가격", "라이센스", "기부", "구매" },
                ContextKeywords = new List<string> { "무료", "인증", "등록" }
            },
            new IntentCategory
            {
                CategoryId = "help",
                DisplayName = "사용법 매뉴얼",
                PrimaryKeywords = new List<string> { "도움말", "메뉴얼", "사용법", "설명서" },
                SecondaryKeywords = new List<string> { "help", "manual" },
                ContextKeywords = new List<string> { "안내", "가이드", "도움", "설명" }
            },
            new IntentCategory
            {
                CategoryId = "admin_training",
                DisplayName = "자가 훈련소",
                PrimaryKeywords = new List<string> { "훈련소", "학습", "명령어등록" },
                SecondaryKeywords = new List<string> { "관리자", "어드민", "admin" },
                ContextKeywords = new List<string> { "설정", "추가", "커스텀", "훈련" }
            },
            new IntentCategory
            {
                CategoryId = "system_slow",
                DisplayName = "시스템 성능 저하 복구",
                PrimaryKeywords = new List<string> { "컴퓨터가느려", "시스템느려", "속도안나", "버벅", "렉" },
                SecondaryKeywords = new List<string> { "멈춤", "로딩", "지연", "느림" },
                ContextKeywords = new List<string> { "컴퓨터", "pc", "시스템", "느려져서" }
            },
            new IntentCategory
            {
                CategoryId = "hardware_control",
                DisplayName = "하드웨어/주변기기 제어 (모니터, 블루투스, 프린터 등)",
                PrimaryKeywords = new List<string> { "하드웨어", "주변기기", "설정창" }
            },
            new IntentCategory
            {
                CategoryId = "app_launcher",
                DisplayName = "앱/프로그램/웹사이트 실행 제어",
                PrimaryKeywords = new List<string> { "프로그램실행", "앱실행", "웹사이트" }
            },
            new IntentCategory
            {
                CategoryId = "process_cleanup",
                DisplayName = "유휴/불필요한 프로세스 정리",
                PrimaryKeywords = new List<string> { "프로세스정리", "프로세스종료", "프로세스죽여", "프로세스끄기" },
                SecondaryKeywords = new List<string> { "유휴", "불필요", "안쓰는", "백그라운드정리", "놀고있는" },
                ContextKeywords = new List<string> { "프로세스", "작업", "종료", "정리", "메모리" }
            },
            new IntentCategory
            {
                CategoryId = "startup_manage",
                DisplayName = "시작 프로그램 관리",
                PrimaryKeywords = new List<string> { "시작프로그램", "자동실행", "스타트업" },
                SecondaryKeywords = new List<string> { "부팅", "시작할때", "자동으로실행" },
                ContextKeywords = new List<string> { "프로그램", "관리", "설정", "끄기" }
            },
            new IntentCategory
            {
                CategoryId = "memory_cleanup",
                DisplayName = "메모리/RAM 정리 및 확보",
                PrimaryKeywords = new List<string> { "메모리정리", "램정리", "메모리부족", "램부족" },
                SecondaryKeywords = new List<string> { "메모리확보", "메모리비우기", "RAM정리", "메모리최적화" },
                ContextKeywords = new List<string> { "메모리", "램", "ram", "확보", "해제" }
            },
            new IntentCategory
            {
                CategoryId = "system_restore",
                DisplayName = "시스템 복원 지점",
                PrimaryKeywords = new List<string> { "복원지점", "시스템복원", "복원포인트" },
                SecondaryKeywords = new List<string> { "이전상태", "되돌리기", "롤백" },
                ContextKeywords = new List<string> { "복원", "복구", "이전" }
            },
            new IntentCategory
            {
                CategoryId = "history_clean",
                DisplayName = "최근 기록/사용 흔적 삭제",
                PrimaryKeywords = new List<string> { "기록삭제", "최근기록", "히스토리" },
                SecondaryKeywords = new List<string> { "사용기록", "최근파일", "활동기록", "흔적삭제" },
                ContextKeywords = new List<string> { "삭제", "기록", "정리" }
            },
            new IntentCategory
            {
                CategoryId = "recycle_bin",
                DisplayName = "휴지통 비우기",
                PrimaryKeywords = new List<string> { "휴지통", "쓰레기통" },
                SecondaryKeywords = new List<string> { "비우기", "휴지통정리", "휴지통삭제" },
                ContextKeywords = new List<string> { "비우기", "삭제", "정리" }
            },
            new IntentCategory
            {
                CategoryId = "chit_chat",
                DisplayName = "일상 대화 응대",
                PrimaryKeywords = new List<string> { "할수있는게", "할수있는", "머야", "뭐야", "뭐해", "머해", "바보야", "장난해", "안녕", "하이", "ㅎㅇ", "반가워", "수고해", "고마워", "감사", "안뇽", "잘가" },
                SecondaryKeywords = new List<string> { "너는", "왜", "누구", "작업해", "안해", "돌려" },
                ContextKeywords = new List<string> { "인공지능", "ai", "대답" }
            }
        };

        /// <summary>
        /// 기본 카테고리 리스트의 복사본 제공 (학습된 키워드는 병합되지 않음)
        /// </summary>
        public static List<IntentCategory> GetDefaultCategories()
        {
            // The list is new, but the category objects and their keyword lists are the same
            // instances, so changing them changes the defaults that all later scoring and learning
            // see.
            return _defaultCategories.ToList();
        }

        /// <summary>
        /// 병합된 카테고리 리스트 도출 (내부 전용)
        /// </summary>
        private static List<IntentCategory> GetMergedCategories()
        {
            // Each keyword list is copied, so that adding learned keywords below never grows the
            // shared defaults from one call to the next.
            var merged = _defaultCategories.Select(c => new IntentCategory
            {
                CategoryId = c.CategoryId,
                DisplayName = c.DisplayName,
                PrimaryKeywords = new List<string>(c.PrimaryKeywords),
                SecondaryKeywords = new List<string>(c.SecondaryKeywords),
                ContextKeywords = new List<string>(c.ContextKeywords),
                NegativeKeywords = new List<string>(c.NegativeKeywords)
            }).ToList();

            // The file is read on every call; an unreadable or malformed file yields no learned
            // keywords rather than an error.
            var learnedData = LoadLearnedKeywords();
            foreach (var learned in learnedData.Keywords)
            {
                // Entries whose CategoryId matches no category are ignored without any notice.
                var cat = merged.FirstOrDefault(c => c.CategoryId == learned.CategoryId);
                if (cat != null)
                {
                    // With weights 5, 4 and 1, keywords go to Primary (+3), Secondary (+2) and
                    // Context (+1) respectively.
                    if (learned.Weight >= 5)
                        cat.PrimaryKeywords.Add(learned.Keyword);
                    else if (learned.Weight >= 3)
                        cat.SecondaryKeywords.Add(learned.Keyword);
                    else
                        cat.ContextKeywords.Add(learned.Keyword);
                }
            }
            return merged;
        }

        /// <summary>
        /// 전체 카테고리를 기반으로 모든 다중 의도 스코어를 추론하여 제공합니다.
        /// </summary>
        public static List<IntentScoreResult> ScoreAllCategories(string query)
        {
            // A fresh merged copy per query means newly learned keywords count right away.
            var categories = GetMergedCategories();
            var scored = new List<IntentScoreResult>();

            foreach (var cat in categories)
            {
                // Every category gets a result, including zero and negative scores; filtering is
                // left to the callers below.
                scored.Add(new IntentScoreResult { Category = cat, Score = cat.CalculateScore(query) });
            }

            // Ties keep their category order, as OrderByDescending is stable. Scores can be
            // negative, so negative categories end up at the bottom.
            return scored.OrderByDescending(r => r.Score).ToList();
        }

        /// <summary>
        /// 가장 높은 점수를 획득한 최우선 의도 카테고리(BestMatch)를 반환합니다.
        /// </summary>
        public static IntentScoreResult GetBestMatch(string query)
        {
            var scored = ScoreAllCategories(query);
            // FirstOrDefault is null only if there are no categories at all.
            var best = scored.FirstOrDefault();
            // A top score of 0 means no keyword matched anywhere, which is reported as no intent
            // instead of picking the first category in list order.
            if (best == null || best.Score == 0)
            {
                // This result's Category is null, so the caller tells "no match" apart by checking
                // it or the zero Score.
                return new IntentScoreResult { Category = null!, Score = 0 };
            }
            return best;
        }

        /// <summary>
        /// 상위 후보 리스트(TopCandidates)를 반환합니다.
        /// </summary>
        public static List<IntentScoreResult> GetTopCandidates(string query, int count)
        {
            var scored = ScoreAllCategories(query);
            // Only positive scores qualify, and at most count of them in rank order. A count of
            // zero or less returns an empty list.
            return scored.Where(r => r.Score > 0).Take(count).ToList();
        }

        /// <summary>
        /// 로컬 학습 키워드 파일 로드
        /// </summary>
        public static LearnedKeywordsData LoadLearnedKeywords(bool throwOnError = false)
        {
            // A missing file, unreadable file or malformed JSON all fall back to an empty set, so
            // scoring goes on using the defaults only. With throwOnError, an unreadable file or
            // malformed JSON throws instead, so that a save does not overwrite it.
            try
            {
                if (File.Exists(SavePath))
                {
                    string json = File.ReadAllText(SavePath);
                    // A file whose whole content is the JSON literal null deserializes to null and
                    // falls through to an empty set, even with throwOnError.
                    var data = JsonSerializer.Deserialize<LearnedKeywordsData>(json);
                    if (data != null) return data;
                }
            }
            catch when (!throwOnError) { }
            // Returns a new empty object, so callers can add to it and save it without a null
            // check.
            return new LearnedKeywordsData();
        }

        /// <summary>
        /// 로컬 학습 키워드 파일 저장
        /// </summary>
        public static bool SaveLearnedKeywords(LearnedKeywordsData data)
        {
            // Returns false when the write fails, so that callers report the failure.
            try
            {
                // The directory is created on the first save, so a fresh profile needs no setup.
                string dir = Path.GetDirectoryName(SavePath)!;
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

                // Indented output keeps the file readable for editing by hand.
                var options = new JsonSerializerOptions { WriteIndented = true };
                string json = JsonSerializer.Serialize(data, options);
                // This overwrites the file in place, which is not an atomic write. A failure
                // partway through can leave a truncated file, which scoring then treats as empty
                // and a later learn refuses to overwrite.
                File.WriteAllText(SavePath, json);
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// 채팅 명령어로 새 키워드 학습
        /// </summary>
        public static string LearnKeyword(string newKeyword, string categoryNameOrId)
        {
            // The keyword is stored as trimmed but keeps its case and inner spaces, which
            // CalculateScore removes when it matches.
            newKeyword = newKeyword.Trim();
            // An empty keyword would match every query once merged, so it is refused. A null
            // argument throws at Trim.
            if (newKeyword.Length == 0)
            {
                return "학습 실패: 학습할 키워드가 비어 있습니다.";
            }
            // Lowercased so that ids and display names match regardless of case.
            categoryNameOrId = categoryNameOrId.Trim().ToLower();

            // Only default categories can be targets. An id must match exactly, while a name only
            // has to appear within the display name, so "프린터" reaches printer_spooler, the first
            // listed, not printer_driver. The length check stops an empty name from matching every
            // display name.
            var targetCat = _defaultCategories.FirstOrDefault(c =>
                c.CategoryId.ToLower() == categoryNameOrId || (categoryNameOrId.Length > 0 && c.DisplayName.ToLower().Contains(categoryNameOrId)));

            if (targetCat == null)
            {
                return "매핑할 대상을 찾지 못했습니다. 카테고리 이름이나 ID를 확인해 주세요. (예: 프린터 스풀러 정리)";
            }

            LearnedKeywordsData data;
            // The throwing load is used here so that an unreadable existing file stops the learn
            // instead of being replaced by a file holding only the new keyword.
            try { data = LoadLearnedKeywords(true); }
            catch { return "학습 실패: 기존 학습 데이터를 읽지 못했습니다."; }
            // 중복 검사
            data.Keywords.RemoveAll(k => k.Keyword.Equals(newKeyword, StringComparison.OrdinalIgnoreCase));

            data.Keywords.Add(new LearnedKeywordEntry
            {
                Keyword = newKeyword,
                CategoryId = targetCat.CategoryId,
                Weight = 5, // 사용자 확정 키워드는 무조건 Primary 급(높은 우선권)
                AddedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            });

            // The failure message is returned instead of the success text, so the chat shows
            // whether the keyword actually persisted.
            if (!SaveLearnedKeywords(data)) return $"학습 실패: '{newKeyword}' 학습 데이터를 저장하지 못했습니다.";
            return $"학습 완료: '{newKeyword}' → [{targetCat.DisplayName}] 매핑 저장됨.";
        }

        /// <summary>
        /// 학습된 키워드 개별 삭제
        /// </summary>
        public static string RemoveLearnedKeyword(string keyword)
        {
            // The non-throwing load is used, so an unreadable file looks empty, the keyword is
            // reported as not found, and the file is left as it was.
            var data = LoadLearnedKeywords();
            // The argument is trimmed for comparison and matched without regard to case, which
            // removes every entry with that keyword whatever its category.
            int removed = data.Keywords.RemoveAll(k => k.Keyword.Equals(keyword.Trim(), StringComparison.OrdinalIgnoreCase));
            if (removed > 0)
            {
                if (!SaveLearnedKeywords(data)) return $"삭제 실패: '{keyword}' 학습 데이터를 저장하지 못했습니다.";
                return $"삭제 완료: '{keyword}' 학습 데이터가 삭제되었습니다.";
            }
            return $"삭제 실패: '{keyword}' 학습 데이터를 찾을 수 없습니다.";
        }

        /// <summary>
        /// 모든 학습 초기화
        /// </summary>
        public static string ClearAllLearnedKeywords()
        {
            // Clearing writes a file with an empty keyword list rather than deleting it, so later
            // loads read it as an empty set.
            if (!SaveLearnedKeywords(new LearnedKeywordsData())) return "초기화 실패: 학습 데이터를 저장하지 못했습니다.";
            return "모든 사용자 학습 데이터가 초기화되었습니다.";
        }
    }
}
