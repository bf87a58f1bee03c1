/// <summary>
/// 账户实体的基类
/// </summary>
public class AccountBase : Entity
{
}
