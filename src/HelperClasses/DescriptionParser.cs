/*
 * Turns a description string into a Xamarin.Forms label with styled spans. CreateLabel strips HTML
 * tags. GetFormatedDescription then splits the text into segments using the marker pairs from
 * SeparationsDictionary, and GetDescriptionLabel maps each segment's format to a span colour and
 * font. Segments do not nest: inside a marked segment only its own closing marker ends it, and
 * every other word, other markers included, is kept as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MistaksInHaramin.CustomControl;
using MistaksInHaramin.Helpers;
using MistaksInHaramin.Resx;
using Xamarin.Forms;

namespace MistaksInHaramin.HelperClasses
{
    public class DescriptionParser
    {
        /// <summary>
        /// HTML is removed before parsing; otherwise tag text would end up among the split words
        /// and in the displayed spans.
        /// </summary>
        public static CustomLabel CreateLabel(string des)
        {
            des = RemoveHtml(des);
            return GetDescriptionLabel(GetFormatedDescription(des));
        }

        /// <summary>
        /// Maps each opening marker to its closing marker and format; for example, "#@" opens a
        /// segment that "@#" closes as Aaya. A new dictionary is built on every read, so a caller
        /// should read it once, as GetFormatedDescription does.
        /// </summary>
        private static Dictionary<string, KeyValuePair<string, DescriptionFormat>> SeparationsDictionary
        {
            get
            {
                var list = new Dictionary<string, KeyValuePair<string, DescriptionFormat>>();
                list.Add("#@", new KeyValuePair<string, DescriptionFormat>("@#", DescriptionFormat.Aaya));
                list.Add("#+", new KeyValuePair<string, DescriptionFormat>("+#", DescriptionFormat.Hadith));
                list.Add("#-", new KeyValuePair<string, DescriptionFormat>("-#", DescriptionFormat.Quetes));
                return list;
            }
        }

        private static string AddSpaceToSeparation(string des)
        {
            return des
                .Replace("#@", " #@ ")
                .Replace("@#", " @# ")
                .Replace("#+", " #+ ")
                .Replace("+#", " +# ")
                .Replace("#-", " #- ")
                .Replace("-#", " -# ");
        }

        private static List<KeyValuePair<DescriptionFormat, string>> GetFormatedDescription(string des)
        {
            var formatedList = new List<KeyValuePair<DescriptionFormat, string>>();

            var descriptionTags = SeparationsDictionary;
            // Only spaces split words. Tokens that are pure whitespace, such as a bare line break,
            // are dropped. Runs of spaces collapse to one, since each kept word is appended with a
            // single trailing space.
            var descriptionWords = AddSpaceToSeparation(des).Split(' ').Where(x => !string.IsNullOrWhiteSpace(x)).ToList();

            var isInSeparation = DescriptionFormat.Default;
            var textInDecription = new StringBuilder("");
            var currentTag = default(KeyValuePair<string, DescriptionFormat>);
            for (var i = 0; i < descriptionWords.Count; i++)
            {
                var word = descriptionWords[i];


                // المسافة خارج الفواصل وهل الكلمة بداية لفاصلة
                if (isInSeparation == DescriptionFormat.Default && descriptionTags.Keys.Contains(word))
                {
                    currentTag = descriptionTags[word];
                    // The plain text before the marker is flushed even when empty; empty entries
                    // are filtered out at the end.
                    formatedList.Add(new KeyValuePair<DescriptionFormat, string>(DescriptionFormat.Default, textInDecription.ToString()));
                    textInDecription = new StringBuilder("");
                    isInSeparation = currentTag.Value;
                }
                else if (isInSeparation != DescriptionFormat.Default && word == currentTag.Key)
                {
                    formatedList.Add(new KeyValuePair<DescriptionFormat, string>(isInSeparation, textInDecription.ToString()));
                    isInSeparation = DescriptionFormat.Default;
                    textInDecription = new StringBuilder("");
                }
                else
                {
                    // A closing marker seen outside a segment, or a different opening marker seen
                    // inside one, lands here and is kept as ordinary text.
                    textInDecription.Append(word + " ");
                }
            }
            // Flushes the remaining text. If a segment was opened but never closed, this trailing
            // text keeps that segment's format.
            formatedList.Add(new KeyValuePair<DescriptionFormat, string>(isInSeparation, textInDecription.ToString()));
            return formatedList.Where(x => !string.IsNullOrEmpty(x.Value)).ToList();
        }

        /// <summary>
        /// Builds one span per segment, in order. Hadith is blue italic and Aaya is red bold, both
        /// padded with a space on each side. Quetes is gray bold and wrapped in double quotes.
        /// Default text is unstyled. A format not listed in the switch adds no span.
        /// </summary>
        private static CustomLabel GetDescriptionLabel(List<KeyValuePair<DescriptionFormat, string>> des)
        {
            var listOfSpan = new List<Span>();
            foreach (var item in des)
            {
                switch (item.Key)
                {
                    case DescriptionFormat.Hadith:
                        listOfSpan.Add(
                            new Span
                            {
                                Text = string.Format(" {0} ", item.Value),
                                ForegroundColor = Color.Blue,
                                FontAttributes = FontAttributes.Italic,

                            });
                        break;

                    case DescriptionFormat.Aaya:
                        listOfSpan.Add(
                            new Span
                            {
                                Text = string.Format(" {0} ", item.Value),
                                ForegroundColor = Color.Red,
                                FontAttributes = FontAttributes.Bold,

                            });
                        break;
                    case DescriptionFormat.Quetes:
                        listOfSpan.Add(
                            new Span
                            {
                                Text = string.Format("\"{0}\"", item.Value),
                                ForegroundColor = Color.Gray,
                                FontAttributes = FontAttributes.Bold,
                            });
                        break;
                    case DescriptionFormat.Default:
                        listOfSpan.Add(new Span { Text = string.Format("{0}", item.Value) });
                        break;
                }
            }
            var formatedString = new FormattedString();
            foreach (var item in listOfSpan)
                formatedString.Spans.Add(item);
            return new CustomLabel { FormattedText = formatedString };
        }

        /// <summary>
        /// Runs the full pipeline on a fixed Arabic sample that holds HTML paragraphs and all three
        /// marker pairs, and returns the resulting label.
        /// </summary>
        public static Label Test()
        {
            return GetDescriptionLabel(GetFormatedDescription(RemoveHtml(
                "<p>- الطواف بقبور البقيع، #@أوالصلاة إليها، والتعبد عندها بقراءة القرآن@# أو الدعاء أو غيرهما؛ لأن ذلك #+من وسائل الإشراك برب الأملاك والأفلاك،+# فعن عائشة وعبد الله بن عباس رضي الله عنهما#+ قالا: لما نزل برسول الله صلى+# الله عليه وسلم الموت، طفق يطرح خميصةً على وجهه، فإذا#- اغتمّ بها كشفها عن وجهه فقال وهو كذلك:-# ( لعنة الله على اليهود والنصارى؛ اتخذوا قبور أنبيائهم مساجد ) يحذر ما صنعوا. متفق عليه. \\r\\n</p><p>- السجود على المقابر،#@ حيث أن ذلك وثنية جاهلية، وشذوذ فكري،@# وتخلف عقلي، ولا يجوز لزائر تلك القبور ولا غيرها التبرك بها بمسحها أو تقبيلها أو إلصاق شيء من أجزاء البدن بها أو الاستشفاء بتربتها بالتمرغ عليها، أو أخذ شيء منها للاغتسال بها، \\r\\n</p><p>- دفن شيء من الشعر أو البدن أو المناديل أو وضع صورة أو غير ذلك مما معه في تربتها لقصد البركة، ولا يجوز رمي النقود أو شيء من الطعام كالحبوب ونحوها عليها، ومن فعل شيئًا من ذلك وجب عليه التوبة وعدم العودة، \\r\\n</p><p>- تطييبها، والقسم على الله بأصحابها.\\r\\n</p><p>- &nbsp;سؤال الله بموتى البقيع أو بجاههم وحقهم، وذلك توسل محرم من وسائل الشرك. \\r\\n</p><p>- بيع طعام أو طيب أو غير ذلك لمن عُلم استخدامه لها في تلك المخالفات العظيمة. \\r\\n</p><p>- الاستغاثة بالأموات أو الاستعانة بهم أو طلب المدد منهم أو نداؤهم وسؤالهم سدَّ الفاقات وإغاثة اللهفات وجلب الفوائد ودفع الشدائد حيث أن شركٌ أكبر يخرج صاحبه عن ملة الإسلام، ويجعله من عُبَّاد الأوثان، إذ لا يفرِّج الهموم ولا يكشف الغموم إلا الله وحده لا شريك له جل في علاه: ( ذَلِكُمُ اللَّهُ رَبُّكُمْ لَهُ الْمُلْكُ وَالَّذِينَ تَدْعُونَ مِن دُونِهِ مَا يَمْلِكُونَ مِن قِطْمِيرٍ. إِن تَدْعُوهُمْ لاَ يَسْمَعُواْ دُعَاءكُمْ وَلَوْ سَمِعُواْ مَا اسْتَجَابُواْ لَكُمْ وَيَوْمَ الْقِيَـامَةِ يَكْفُرُونَ بِشِرْكِـكُمْ وَلاَ يُنَبّئُكَ مِثْلُ خَبِيرٍ ) (فاطر : 13، 14).</p>")));
        }

        /// <summary>
        /// The non-greedy pattern removes each tag on its own, so the text between tags survives.
        /// Trimming happens before entity replacement, so an "&amp;nbsp;" at either end becomes a
        /// space that stays. "&amp;quot;" also becomes a space, not a quote mark.
        /// </summary>
        public static string RemoveHtml(string input)
        {
            return Regex.Replace(input, "<.*?>", string.Empty).Trim().Replace("&nbsp;", " ").Replace("&quot;", " ");
        }

    }
}
