/*
 * Picks bracket, text, selection and icon colours for each target entity.
 */
using UnityEngine;

public interface IHudIndicatorColorScheme
{
    Color BracketColor(ISpaceEntity entity);

    Color TextColor(ISpaceEntity entity);

    Color SelectionColor(ISpaceEntity entity);

    Color IconColor(ISpaceEntity entity);
}
