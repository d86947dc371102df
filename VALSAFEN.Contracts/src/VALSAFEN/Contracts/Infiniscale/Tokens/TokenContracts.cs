/*
 * Member-less request and result contracts for the token calls: checking a token, fetching a
 * password by token, and creating an account by token. IsActivationCodeValid also uses the check
 * pair.
 */
using System;
using System.Runtime.Serialization;

namespace VALSAFEN.Contracts.Infiniscale.Tokens
{
    [DataContract]
    public class IsTokenValidRequest
    {
    }

    [DataContract]
    public class IsTokenValidResult
    {
    }

    [DataContract]
    public class GetPasswordByTokenRequest
    {
    }

    [DataContract]
    public class GetPasswordByTokenResult
    {
    }

    [DataContract]
    public class CreateAccountByTokenRequest
    {
    }

    [DataContract]
    public class CreateAccountByTokenResult
    {
    }
}
