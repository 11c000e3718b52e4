//Типы собираемых объектов.
public enum Collection_item_types { Document, BrokenObject, Safe }

//Выбор снаряжения.
public enum Ind_mas { select_weapon, select_armor }

//Материалы поверхностей.
public enum Material_states { concrete, metal, wood, blood }

//Разбиваемые объекты.
public enum States_Broken_obj { Window, Shelf, Safe, Barrel, Door }

//Сторона помощника.
public enum assistant_sides { Right, Left }

//Направление строки помощника.
public enum assistant_text_sides { Up, Down }
