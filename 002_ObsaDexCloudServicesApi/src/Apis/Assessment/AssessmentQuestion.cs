/*
 * One question in an assessment, deserialized with Json.NET, with its type held as an enum name
 * string. It exposes helpers for whether the type offers choices, whether the answer list is over
 * its limit, and a bit-flag form of the correct answer index. Equality covers every stored field.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class AssessmentQuestion : IEquatable<AssessmentQuestion>
    {
        /// <summary>
        /// Upper bound used by IsOverMaxNumberAnswers.
        /// </summary>
        private const int _maxAnswerCount = 16;

        public int Id { get; set; }

        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public QuestionType Type { get; set; }

        public int ElapsedTimeMilliseconds { get; set; }

        public string Text { get; set; }

        public List<AssessmentAnswer> Answers { get; set; }

        public int? CorrectAnswerIndex { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsOverMaxNumberAnswers
        {
            get
            {
                // Strictly greater than 16, so exactly 16 answers is not over the limit.
                return Answers.Count > _maxAnswerCount;
            }
        }

        /// <summary>
        /// Encodes the correct answer as a single bit flag in decimal text. It yields an empty
        /// string for question types without choices and "0" when no index is set. Otherwise it
        /// yields 1 shifted left by the index, so index 0 gives "1" and index 3 gives "8".
        /// </summary>
        public string CorrectAnswerIndexBitShifted
        {
            get
            {
                if (!HasChoices())
                    return string.Empty;

                if (!CorrectAnswerIndex.HasValue)
                    return "0";

                // C# masks an int shift count to its low five bits, so an index of 32 gives "1"
                // again.
                int? correctAnswer = CorrectAnswerIndex == null ? (int?)null : 1 << CorrectAnswerIndex.GetValueOrDefault();
                var index = correctAnswer;
                return index.ToString();
            }
        }

        public bool HasChoices()
        {
            return Type == QuestionType.MultipleChoice || Type == QuestionType.TrueFalse;
        }

        public AssessmentQuestion()
        {
            Answers = new List<AssessmentAnswer>();
        }

        /// <summary>
        /// Answers are compared with SequenceEqual, and AssessmentAnswer shows no Equals override.
        /// Answer lists therefore match only when they hold the same instances in the same order,
        /// not just equal text.
        /// </summary>
        public bool Equals(AssessmentQuestion other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            return Id == other.Id
                && Type == other.Type
                && ElapsedTimeMilliseconds == other.ElapsedTimeMilliseconds
                && string.Equals(Text, other.Text)
                && Answers.SequenceEqual(other.Answers)
                && CorrectAnswerIndex == other.CorrectAnswerIndex
                && IsDeleted.Equals(other.IsDeleted);
        }
    }
}
