/*
 * Question languages; QuestionMenager parses the Language preference by these names.
 */
namespace Pinocchio.Enums;

public enum LanguageType
{
    en,
    pl
}
