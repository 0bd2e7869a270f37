public class NoticeData
{
}
